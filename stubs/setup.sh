#!/bin/bash
# Стенд для запусков и тестов Setup на этом компьютере (вместо FTP сервера, Firebird и установщиков Windows).
# Из корня проекта после dotnet build: bash stubs/setup.sh
#  - запускает сервер Firebird (пакет Debian) на localhost:3050 и задает пароль SYSDBA из App.config;
#  - раскладывает корень FTP сервера /srv/spolox/ftp: установщики-заглушки под именами из App.config,
#    архивы АРМ 1.9 и 1.10 в FTP_FilePath, базу данных (isql-fb) в FTP_DatabasePath;
#  - кладет в /srv/spolox/next архивы для обновления: 1.11 и 1.12 с ошибкой в скрипте обновления;
#  - запускает FTP сервер (pyftpdlib) на 127.0.0.1 с пользователем из App.config.
set -euo pipefail
cd "$(dirname "$0")/.."
setting() { grep -oP "key=\"$1\" value=\"\K[^\"]*" App.config; }
build=bin/Debug/net48
root=/srv/spolox
ftp=$root/ftp
password=$(setting Firebird_Password)
link=$(setting FTP_Link)
wait_port() { for _ in $(seq 60); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return; sleep 0.5; done; exit 1; }

#Сервер Firebird
pgrep -x fbguard >/dev/null || /usr/sbin/fbguard -daemon -forever
wait_port 3050

rm -rf "$root"
mkdir -p "$ftp/$(setting FTP_FilePath)" "$ftp/$(setting FTP_DatabasePath)" "$root/next"
work=$(mktemp -d)
trap 'rm -rf "$work"' EXIT

#База данных на FTP сервере; при первом запуске пароль SYSDBA из пакета меняется на пароль из App.config
database=$ftp/$(setting FTP_DatabasePath)/$(setting DatabaseFile_Name)
create="create database 'localhost:$database';"
if ! echo "$create" | isql-fb -q -user SYSDBA -password "$password" 2>/dev/null; then
    . /etc/firebird/3.0/SYSDBA.password
    printf "%s\nalter user sysdba password '%s';\ncommit;\n" "$create" "$password" | isql-fb -q -user SYSDBA -password "$ISC_PASSWORD"
fi
isql-fb -q -user SYSDBA -password "$password" "localhost:$database" <<'SQL'
create table EVENTS (ID integer not null primary key, NAME varchar(50));
insert into EVENTS values (1, 'first');
commit;
SQL

#Установщики-заглушки
mcs -nologo -out:"$work/Installer.exe" stubs/Installer.cs
for name in Framework_Name SevenZip_Name_x64 SevenZip_Name_x32 Firebird_Name_x64 Firebird_Name_x32; do
    cp "$work/Installer.exe" "$ftp/$(setting $name)"
done

#Архив АРМ версии $1 со скриптом обновления базы $2 в папке $3: заглушка приложения и сборка Setup
pack() {
    local files=$work/$1
    mkdir -p "$files"
    cp -r "$build/." "$files"
    echo "[assembly: System.Reflection.AssemblyFileVersion(\"$1\")]" > "$work/version.cs"
    mcs -nologo -out:"$files/$(setting Spolox_Name).exe" stubs/Spolox.cs "$work/version.cs"
    echo "$2" > "$files/$(setting DatabaseUpdateScript_Name)"
    7zz a -bso0 -bsp0 "$3/Spolox_${1//./_}.7z" "$files/*"
}
pack 1.9.0.0 "alter table EVENTS add NOTE varchar(50);" "$ftp/$(setting FTP_FilePath)"
pack 1.10.0.0 "alter table EVENTS add NOTE varchar(50);" "$ftp/$(setting FTP_FilePath)"
pack 1.11.0.0 "create table JOURNAL (ID integer); insert into EVENTS values (2, 'second');" "$root/next"
pack 1.12.0.0 "create table BROKEN (ID integer); insert into NO_SUCH_TABLE values (1);" "$root/next"

#FTP сервер
pkill -f "pyftpdlib" || true
port=${link##*:}
nohup /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$port" -u "$(setting FTP_User)" -P "$(setting FTP_Password)" -d "$ftp" >/dev/null 2>&1 &
wait_port "$port"
echo "Стенд готов: FTP $link, Firebird localhost:3050"
