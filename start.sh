#!/usr/bin/env bash
# Builds the site, brings up the database with its SQL Server stand-in (stubs/start-db.sh) and
# serves Service.asmx with fastcgi-mono-server4 behind nginx at http://127.0.0.1:8080/Service.asmx.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
dotnet build "$root/Backend.csproj" -nologo -v q
bash "$root/stubs/start-db.sh"
PIDFILE=${FASTCGI_PIDFILE:-/tmp/backend-fastcgi.pid}
# Stop the site this script started before (by the pid it wrote), then start it anew.
if [ -s "$PIDFILE" ] && kill -0 "$(cat "$PIDFILE")" 2>/dev/null; then
  kill "$(cat "$PIDFILE")"
  for _ in $(seq 40); do kill -0 "$(cat "$PIDFILE")" 2>/dev/null || break; sleep 0.25; done
fi
[ -f /tmp/backend-nginx.pid ] && nginx -p "$root/" -c nginx.conf -s stop >/dev/null 2>&1 || true
setsid fastcgi-mono-server4 "/applications=/:$root" /socket=tcp:127.0.0.1:9000 >/tmp/backend-fastcgi.log 2>&1 </dev/null &
echo $! >"$PIDFILE"
nginx -p "$root/" -c nginx.conf
for _ in $(seq 60); do
  curl -sf -o /dev/null http://127.0.0.1:8080/Service.asmx && { echo "serving http://127.0.0.1:8080/Service.asmx"; exit 0; }
  sleep 1
done
echo "the site did not answer; see /tmp/backend-fastcgi.log and /tmp/backend-nginx.log" >&2
exit 1
