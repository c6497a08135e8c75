#!/usr/bin/env bash
# Stand-in for the two Connection servers: starts (or stops) a PostgreSQL cluster and the stand-in
# IMAP/SMTP service (stubs/service) for the source and for the target, each on its own loopback
# address. New clusters get stubs/schema.sql and stubs/sample-data.sql.
# Usage: bash stubs/servers.sh start|stop|reset (reset loads the sample data again)
# Settings (environment): CMS_SOURCE_ADDRESS (127.0.0.1), CMS_TARGET_ADDRESS (127.0.0.2),
# CMS_LOGIN / CMS_PASSWORD (the program's login, cmsadmin / cmspassword), CMS_STATE_DIR (/tmp/cms-servers).
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
STATE=${CMS_STATE_DIR:-/tmp/cms-servers}
SOURCE=${CMS_SOURCE_ADDRESS:-127.0.0.1}
TARGET=${CMS_TARGET_ADDRESS:-127.0.0.2}
LOGIN=${CMS_LOGIN:-cmsadmin}
PASSWORD=${CMS_PASSWORD:-cmspassword}
PORT=20532 # the database port the program connects to
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
as_pg() { runuser -u postgres -- "$@"; }

start_server() { # name address is_source
  local dir=$STATE/$1
  mkdir -p "$dir" && chmod 755 "$STATE" && chown postgres "$dir"
  if [ ! -f "$dir/data/PG_VERSION" ]; then
    as_pg "$PGBIN/initdb" -D "$dir/data" -U postgres --auth-local=trust --auth-host=scram-sha-256 >/dev/null
    local fresh=1
  fi
  as_pg "$PGBIN/pg_ctl" -D "$dir/data" -l "$dir/postgres.log" -w \
    -o "-c listen_addresses=$2 -p $PORT -c unix_socket_directories=$dir" start >/dev/null
  if [ -n "$fresh" ]; then
    echo 'CREATE ROLE :"login" LOGIN PASSWORD :'"'password'"'; CREATE DATABASE unitydirdb OWNER :"login";' |
      as_pg psql -q -h "$dir" -p $PORT -U postgres -d postgres -v ON_ERROR_STOP=1 -v login="$LOGIN" -v password="$PASSWORD"
    load_data "$1" "$3"
  fi
  nohup mono "$STATE/bin/ConnectionService.exe" "$2" "$LOGIN" "$PASSWORD" >"$dir/service.log" 2>&1 &
  echo $! >"$dir/service.pid"
}

load_data() { # name is_source: drops what the login owns, then loads the schema and sample data
  echo 'SET client_min_messages = warning; DROP OWNED BY :"login"; CREATE SCHEMA IF NOT EXISTS public;' |
    as_pg psql -q -h "$STATE/$1" -p $PORT -U "$LOGIN" -d unitydirdb -v ON_ERROR_STOP=1 -v source="$2" -v login="$LOGIN" \
      -f - -f "$HERE/schema.sql" -f "$HERE/sample-data.sql" >/dev/null
}

stop_server() { # name
  local dir=$STATE/$1
  [ -f "$dir/service.pid" ] && kill "$(cat "$dir/service.pid")" 2>/dev/null || true
  rm -f "$dir/service.pid"
  [ -f "$dir/data/postmaster.pid" ] && as_pg "$PGBIN/pg_ctl" -D "$dir/data" -m fast -w stop >/dev/null || true
}

case "$1" in
  start)
    "$0" stop
    dotnet build "$HERE/service/ConnectionService.csproj" -nologo -v q -o "$STATE/bin" >/dev/null
    start_server source "$SOURCE" true
    start_server target "$TARGET" false
    for port in 7993 25; do for address in "$SOURCE" "$TARGET"; do
      for try in $(seq 1 100); do (exec 3<>"/dev/tcp/$address/$port") 2>/dev/null && break; sleep 0.2; done
    done; done ;;
  stop) stop_server source; stop_server target ;;
  reset) load_data source true; load_data target false ;;
  *) echo "usage: $0 start|stop|reset" >&2; exit 2 ;;
esac
