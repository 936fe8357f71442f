#!/usr/bin/env bash
# Compila y arranca el ejemplo (el contenedor del anfitrión con la sección y el módulo) con el sustituto de los
# dispositivos al lado. Sin pantalla, usa xvfb-run.
set -euo pipefail
cd "$(dirname "$0")/.."
bash db/crear.sh --si-falta
dotnet build ejemplo/Ejemplo.csproj -nologo -v q
dotnet build stubs/Dispositivos/Dispositivos.csproj -nologo -v q
mono stubs/Dispositivos/bin/Debug/net48/Dispositivos.exe "$@" &
dispositivos=$!
trap 'kill $dispositivos 2> /dev/null' EXIT
if [ -n "${DISPLAY:-}" ]; then mono ejemplo/bin/Debug/net48/Ejemplo.exe; else xvfb-run -a mono ejemplo/bin/Debug/net48/Ejemplo.exe; fi
