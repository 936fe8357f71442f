#!/usr/bin/env bash
# Crea la base de datos controlaccesos y su usuario (como root del cliente mysql) y carga el esquema.
# Con --si-falta solo carga el esquema cuando la base de datos está vacía.
set -euo pipefail
cd "$(dirname "$0")"
mysql -uroot -e "CREATE DATABASE IF NOT EXISTS controlaccesos;
  CREATE USER IF NOT EXISTS 'accesos'@'127.0.0.1' IDENTIFIED BY 'accesos';
  CREATE USER IF NOT EXISTS 'accesos'@'localhost' IDENTIFIED BY 'accesos';
  GRANT ALL ON controlaccesos.* TO 'accesos'@'127.0.0.1';
  GRANT ALL ON controlaccesos.* TO 'accesos'@'localhost';"
if [ "${1:-}" != "--si-falta" ] || [ -z "$(mysql -uroot -N -e 'SHOW TABLES' controlaccesos)" ]; then
  mysql -uroot controlaccesos < esquema.sql
fi
