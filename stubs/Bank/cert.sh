#!/bin/sh
# Makes the self-signed loopback certificate of the bank stand-in once, and prints the path of its
# PEM file: set SSL_CERT_FILE to it before the bank stand-in, the example or the tests start.
dir="$(cd "$(dirname "$0")" && pwd)/.cert"
if [ ! -f "$dir/localhost.pem" ]; then
    mkdir -p "$dir"
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost \
        -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
        -keyout "$dir/localhost.key" -out "$dir/localhost.pem" 2>/dev/null
fi
echo "$dir/localhost.pem"
