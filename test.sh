#!/usr/bin/env bash
# Builds every project of ZALVETIX.slnx and runs the xunit tests under Mono.
# Closing line: "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ZALVETIX.slnx -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
out=$(mktemp)
status=0
xvfb-run -a mono "$runner" tests/bin/Debug/net48/ZALVETIX.Tests.dll -noshadow -parallel none 2>&1 | tee "$out" || status=$?
total=$(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' "$out" | tail -n 1)
rm -f "$out"
read -r t e f <<< "${total:-0 1 0}"
echo "$((t - f)) passed, $((f + e)) failed"
[ "$status" -eq 0 ] && [ "$f" -eq 0 ] && [ "$e" -eq 0 ]
