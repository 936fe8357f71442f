#!/usr/bin/env bash
# Compila la solución, crea la base de datos de pruebas y pasa las pruebas (xunit en Mono bajo Xvfb).
# Necesita MariaDB en marcha en esta máquina y acceso como root al cliente mysql.
set -euo pipefail
cd "$(dirname "$0")/.."
bash db/crear.sh
dotnet build Modulo_ControlAccesos.sln -nologo -v q
paquetes=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
consola="$paquetes/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
resultado=$(mktemp)
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$consola" \
  tests/Modulo_ControlAccesos.Tests/bin/Debug/net48/Modulo_ControlAccesos.Tests.dll -parallel none -noshadow "$@" | tee "$resultado"
codigo=${PIPESTATUS[0]}
set -e
# Línea de cierre: N passed, N failed
linea=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$resultado" | tail -1 | tr -dc '0-9 ')
if [ -n "$linea" ]; then set -- $linea; echo "pruebas: $(($1 - $2 - $3 - $4)) passed, $(($2 + $3)) failed, $4 skipped"; fi
rm -f "$resultado"
exit "$codigo"
