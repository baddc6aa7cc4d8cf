#!/usr/bin/env bash
# Builds the broker, the stand-ins and the tests, then lays out an app folder:
#   ./build.sh [APP_FOLDER]      (default: app)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build NorvaTix.slnx -nologo -v q -clp:ErrorsOnly
layout() {
  local dir=$1
  mkdir -p "$dir/data"
  # settings the user changed stay as they are
  for f in NorvaTix.exe.config hiraiea.exe.config; do [ -f "$dir/$f" ] || cp src/bin/Debug/net48/$f "$dir/"; done
  cp stubs/Elmetro.Ef.Eform/bin/Debug/net48/Elmetro.Ef.Eform.dll "$dir/"
  find src/bin/Debug/net48 -maxdepth 1 -type f ! -name '*.exe.config' -exec cp {} "$dir/" \;
  mkdir -p "$dir/server" && cp -r stubs/Server/bin/Debug/net48/. "$dir/server/"
  # a release folder that offers a newer updater (AU): ./run.sh app/server/update-release
  mkdir -p "$dir/server/update-release" && cp stubs/ElmetroAgentUpdate/bin/Debug/net48/{ElmetroAgentUpdate.exe,releases.json} "$dir/server/update-release/"
  # the browser that DocService.WebViewer opens: BROWSER="mono $dir/browser/Browser.exe"
  mkdir -p "$dir/browser" && cp stubs/Browser/bin/Debug/net48/Browser.exe "$dir/browser/"
  rm -f "$dir/data/std_vld_elmetro.db"; sqlite3 "$dir/data/std_vld_elmetro.db" < stubs/data/std_vld_elmetro.sql
  for n in user32 KAccessCSAPI AxELMETRO_C_Module; do gcc -shared -fPIC -O2 -o "$dir/lib$n.so" stubs/native/$n.c; done
  # the type libraries that NorvaTix.tlbCheck looks for: written after the dlls
  for t in ElmetroDiCom Elmetro.Ef.Eform Elmetro.Ef.Chuna Elmetro.Dynamic; do echo "type library placeholder" > "$dir/$t.tlb"; done
}
layout "${1:-app}"
