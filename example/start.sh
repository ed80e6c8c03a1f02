#!/bin/sh
# Starts the bank's ticketing stand-in on https://localhost:7443 and the example host on
# http://localhost:5000; Ctrl+C stops both.
cd "$(dirname "$0")/.."
export SSL_CERT_FILE="$(sh stubs/Bank/cert.sh)"
dotnet build stubs/Bank && dotnet build example || exit 1
dotnet stubs/Bank/bin/Debug/net10.0/Bank.dll --urls https://localhost:7443 &
bank=$!
trap 'kill $bank' EXIT INT TERM
cd example && dotnet bin/Debug/net10.0/Example.dll --urls http://localhost:5000
