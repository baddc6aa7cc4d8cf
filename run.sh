#!/usr/bin/env bash
# Starts NorvaTix: builds if needed, lays out app/, then runs NorvaTix.exe from inside app/
# under Mono (under Xvfb when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
[ -f app/NorvaTix.exe ] && [ -z "$(find src stubs -newer app/NorvaTix.exe -type f -print -quit)" ] || ./build.sh app
cd app
run=(env MONO_IOMAP=all mono NorvaTix.exe)
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}"); fi
"${run[@]}"
