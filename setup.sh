#!/bin/bash
# Installs Mono and MariaDB where missing, starts MariaDB, creates the database and user that
# src/App.config names and loads db/schema.sql.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mariadb-server
fi
mysqladmin ping >/dev/null 2>&1 || /etc/init.d/mariadb start
mysql -e "CREATE DATABASE IF NOT EXISTS syndic; CREATE USER IF NOT EXISTS 'syndic'@'localhost' IDENTIFIED BY 'syndic'; GRANT ALL ON syndic.* TO 'syndic'@'localhost';"
mysql syndic < db/schema.sql
