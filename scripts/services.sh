#!/usr/bin/env bash
# Starts what the program needs, all on 127.0.0.1: MariaDB (installed when missing) with the databases of db/,
# the SQL Server stand-in (stubs/SqlServer) on port 14330 and the SMTP stand-in (stubs/Smtp) on port 2525.
# With --fresh the databases are dropped and loaded anew (the tests start from there).
set -euo pipefail
cd "$(dirname "$0")/.."
mkdir -p .services

if ! command -v mariadbd >/dev/null 2>&1; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get install -y mariadb-server >/dev/null 2>&1 || { apt-get update >/dev/null && apt-get install -y mariadb-server >/dev/null; }
fi
if ! mariadb -e "SELECT 1" >/dev/null 2>&1; then
    service mariadb start >/dev/null 2>&1 || (mysqld_safe --user=mysql --bind-address=127.0.0.1 >/dev/null 2>&1 &)
    for _ in $(seq 60); do mariadb -e "SELECT 1" >/dev/null 2>&1 && break; sleep 1; done
fi

shopt -s nullglob
for database in TordaVan selsanix_quiz; do
    if [ "${1:-}" = "--fresh" ]; then
        mariadb -e "DROP DATABASE IF EXISTS \`$database\`"
    fi
    mariadb -e "CREATE DATABASE IF NOT EXISTS \`$database\` CHARACTER SET utf8mb4"
    for file in "db/$database/"*.sql; do
        mariadb "$database" < "$file"
    done
done
mariadb -e "CREATE USER IF NOT EXISTS 'tordavan'@'127.0.0.1' IDENTIFIED BY 'tordavan';
    GRANT ALL ON \`TordaVan\`.* TO 'tordavan'@'127.0.0.1';
    GRANT ALL ON \`selsanix_quiz\`.* TO 'tordavan'@'127.0.0.1';"

# (Re)start a stand-in: start NAME PORT COMMAND...
start() {
    local name=$1 port=$2
    shift 2
    if [ -f ".services/$name.pid" ]; then
        kill "$(cat ".services/$name.pid")" 2>/dev/null || true
        sleep 1
    fi
    nohup "$@" >".services/$name.log" 2>&1 &
    echo $! >".services/$name.pid"
    for _ in $(seq 60); do
        (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && return
        sleep 1
    done
    echo "$name did not start; see .services/$name.log" >&2
    exit 1
}

dotnet build stubs/SqlServer -c Release -o .services/SqlServer >/dev/null
start SqlServer 14330 dotnet .services/SqlServer/SqlServer.dll 14330 127.0.0.1 3306

# The SMTP stand-in's certificate for localhost, trusted by this machine.
if [ ! -f .services/smtp.crt ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
        -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" -keyout .services/smtp.key -out .services/smtp.crt 2>/dev/null
fi
cp .services/smtp.crt /usr/local/share/ca-certificates/tordavan-smtp.crt
update-ca-certificates >/dev/null 2>&1
dotnet build stubs/Smtp -c Release -o .services/Smtp >/dev/null
start Smtp 2525 dotnet .services/Smtp/Smtp.dll 2525 src/appsettings.json .services/mail .services/smtp.crt .services/smtp.key
