#!/usr/bin/env bash
# Builds the site, brings up the database with its SQL Server stand-in (stubs/start-db.sh) and
# serves Service.asmx with fastcgi-mono-server4 behind nginx at http://127.0.0.1:8080/Service.asmx.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
dotnet build "$root/Backend.csproj" -nologo -v q
bash "$root/stubs/start-db.sh"
pkill -f fastcgi-mono-server4 >/dev/null 2>&1 || true
[ -f /tmp/backend-nginx.pid ] && nginx -p "$root/" -c nginx.conf -s stop >/dev/null 2>&1 || true
(setsid fastcgi-mono-server4 "/applications=/:$root" /socket=tcp:127.0.0.1:9000 >/tmp/backend-fastcgi.log 2>&1 &)
nginx -p "$root/" -c nginx.conf
for _ in $(seq 60); do
  curl -sf -o /dev/null http://127.0.0.1:8080/Service.asmx && { echo "serving http://127.0.0.1:8080/Service.asmx"; exit 0; }
  sleep 1
done
echo "the site did not answer; see /tmp/backend-fastcgi.log and /tmp/backend-nginx.log" >&2
exit 1
