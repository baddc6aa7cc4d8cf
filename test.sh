#!/usr/bin/env bash
# Builds everything, lays out the test folder as an app folder and runs the tests under Mono
# (and Xvfb when there is no display). Ends with a line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dir=tests/NorvaTix.Tests/bin/Debug/net48
./build.sh "$dir" || exit 1
cd "$dir"
run=(env MONO_IOMAP=all mono xunit.console.exe NorvaTix.Tests.dll -noshadow "$@")
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}"); fi
"${run[@]}" 2>&1 | tee /tmp/norvatix-tests.log
rc=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+" /tmp/norvatix-tests.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(( $(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary") + $(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary") ))
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$(( total - failed - skipped )) passed, $failed failed, $skipped skipped"
[ "$rc" = 0 ] && [ "$failed" = 0 ]
