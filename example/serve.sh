#!/usr/bin/env bash
# Builds the example and serves it at http://127.0.0.1:8080/ until stopped. Given a command, runs
# it from the project's root once the example answers, then stops what it started.
set -e
cd "$(dirname "$0")"
dotnet build Example.csproj
mkdir -p logs
fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000 > logs/fastcgi.log 2>&1 &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
nginx -p "$PWD" -c nginx.conf -g "pid logs/nginx.pid;" &
for i in $(seq 60); do
  [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/page)" = 200 ] && break
  sleep 1
done
if [ $# -eq 0 ]; then wait; else cd .. && "$@"; fi
