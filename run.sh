#!/bin/bash
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
mkdir -p run
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox run/mail & echo $! > run/pids
fastcgi-mono-server4 /socket=tcp:127.0.0.1:9000 /applications=/:$PWD/src > run/host.log 2>&1 & echo $! >> run/pids
cat > run/nginx.conf <<EOF
daemon off; pid $PWD/run/nginx.pid;
events {}
http { server { listen 127.0.0.1:$PORT; root $PWD/src; location / {
include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass 127.0.0.1:9000; } } }
EOF
nginx -c $PWD/run/nginx.conf & echo $! >> run/pids
wait
