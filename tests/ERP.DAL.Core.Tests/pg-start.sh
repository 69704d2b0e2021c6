#!/usr/bin/env bash
# Starts the PostgreSQL stand-in for SQL Server that the ERP.DAL.Core tests run on: installs
# Debian's postgresql when it is missing, starts a throw-away cluster on a local port as the
# postgres user, and exports ERP_PG_CONNECTION. Source it: `source tests/ERP.DAL.Core.Tests/pg-start.sh`.
ERP_PG_PORT="${ERP_PG_PORT:-55432}"
ERP_PG_BIN="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1 || true)"
if [ -z "$ERP_PG_BIN" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
    ERP_PG_BIN="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)"
fi
if ! "$ERP_PG_BIN/pg_isready" -q -h 127.0.0.1 -p "$ERP_PG_PORT"; then
    ERP_PG_DATA="$(mktemp -d)"
    ERP_PG_RUN=()
    if [ "$(id -u)" = 0 ]; then
        chown postgres "$ERP_PG_DATA"
        ERP_PG_RUN=(runuser -u postgres --)
    fi
    "${ERP_PG_RUN[@]}" "$ERP_PG_BIN/initdb" -D "$ERP_PG_DATA" -U postgres --auth=trust -E UTF8 >/dev/null
    "${ERP_PG_RUN[@]}" "$ERP_PG_BIN/pg_ctl" -D "$ERP_PG_DATA" -l "$ERP_PG_DATA/server.log" -w \
        -o "-p $ERP_PG_PORT -k $ERP_PG_DATA -c listen_addresses=127.0.0.1 -c fsync=off" start >/dev/null
fi
export ERP_PG_CONNECTION="Host=127.0.0.1;Port=$ERP_PG_PORT;Username=postgres;Database=erp_dal_tests"
