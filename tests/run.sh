#!/usr/bin/env bash
# The test command: builds the site and its tests, starts it all with start.sh (database, SQL Server
# stand-in, site on 127.0.0.1:8080), then runs the tests under Mono with xunit's console runner.
set -uo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
bash "$root/start.sh" || exit 1
dotnet build "$root/tests/Backend.Tests.csproj" -nologo -v q || exit 1
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
mono "$pkgs/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" "$root/tests/bin/Backend.Tests.dll" \
  -parallel none | tee /tmp/backend-tests.log
rc=${PIPESTATUS[0]}
# xunit's summary as the plain closing line: "N passed, N failed"
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' \
  /tmp/backend-tests.log | tail -1 | { read -r t e f s && echo "$((t - e - f - s)) passed, $((e + f)) failed, $s skipped"; }
exit "$rc"
