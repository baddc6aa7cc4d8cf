#!/usr/bin/env bash
# Starts the stand-in server (stubs/Server) on 127.0.0.1:9080, then NorvaTix.exe from inside app/
# under Mono (under Xvfb when there is no display); builds first when the sources changed.
#   ./run.sh [RELEASE_FOLDER]    (the folder whose releases.json the server offers as updates)
set -euo pipefail
release=${1:+$(realpath -m "$1")}
cd "$(dirname "$0")"
[ -f app/NorvaTix.exe ] && [ -z "$(find src stubs -newer app/NorvaTix.exe -type f -print -quit)" ] || ./build.sh app
cd app
mono server/ElmetroServer.exe 9080 ${release:+"$release"} &
server=$!
trap 'kill $server 2>/dev/null' EXIT
run=(env MONO_IOMAP=all mono NorvaTix.exe)
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a -s "-screen 0 1280x1024x24" "${run[@]}"); fi
"${run[@]}"
