#!/usr/bin/env bash
# Test certificates for the stand-in servers, made at run time (no private key is committed):
# - a test CA, trusted for TLS in Mono's user store (cert-sync --user);
# - a "localhost" server certificate for the stand-in's HTTPS port with its key, as PKCS#12
#   (~/.config/.mono/httplistener/PORT.pfx, password "ik"), which the stand-in loads whole (a key joined to the
#   certificate afterwards loses itself under Mono for some keys); the stand-in also signs its SAML tokens with it;
# - the test users' certificates with their private keys in Mono's CurrentUser "My" store (certmgr); the users are
#   those of stubs/data/vs-users.xml; each certificate alone in Base64 is kept as ~/.config/.mono/ik-test-certs/<CN with
#   dashes>.b64;
# - the professional smart card of the first user for the card stand-in (stubs/Card): the folder
#   ~/.config/.mono/ik-test-card with a certificate per container (HPC-Qualified.cer, HPC-Entry.cer) and the PIN
#   ("pin"), and each container's private key in Mono's key containers (~/.config/.mono/keypairs) under the
#   container's name, as the library's RSACryptoServiceProvider asks for it (key number unset and AT_SIGNATURE).
# Usage: make-certs.sh PORT. Running it again keeps what is already there.
set -euo pipefail
port="${1:?usage: make-certs.sh PORT}"
mono_dir="$HOME/.config/.mono"
dir="$mono_dir/ik-test-certs"
listener="$mono_dir/httplistener"
mkdir -p "$dir" "$listener"
chmod 700 "$dir"
cd "$dir"

# A private key in $1 that Mono keeps: it loses the key of a certificate in its store when a part of the key, as DER
# writes it, is shorter than the part's full length (256 bytes for the private exponent of a 2048-bit key, 128 for the
# primes, exponents and coefficient), about one key in thirty; another key is made then.
new_key() {
  until openssl genrsa -out "$1" 2048 2>/dev/null && openssl rsa -in "$1" -noout -text 2>/dev/null | awk '
      /^[A-Za-z]/ { name = $1; next }
      { gsub(/[ :]/, ""); hex[name] = hex[name] $0 }
      END { short = length(hex["privateExponent:"]) < 512
            split("prime1: prime2: exponent1: exponent2: coefficient:", parts, " ")
            for (i in parts) short = short || length(hex[parts[i]]) < 256
            exit short }'; do :; done
}

if [ ! -f ca.crt ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 3650 -sha256 \
    -subj "/C=SI/O=IK Test/CN=IK Test CA" \
    -addext "basicConstraints=critical,CA:true" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
fi
if ! grep -q "IK Test CA" <(certmgr -list -c Trust 2>/dev/null); then
  cert-sync --quiet --user ca.crt
  certmgr -add -c Trust ca.crt >/dev/null
fi

if [ ! -f "$listener/$port.pfx" ]; then
  openssl req -newkey rsa:2048 -nodes -keyout server.key -out server.csr -subj "/C=SI/O=IK Test/CN=localhost" 2>/dev/null
  printf 'subjectAltName=DNS:localhost\nextendedKeyUsage=serverAuth\nkeyUsage=critical,digitalSignature,keyEncipherment\n' > server.ext
  openssl x509 -req -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 825 -sha256 \
    -extfile server.ext -out server.crt 2>/dev/null
  openssl pkcs12 -export -legacy -in server.crt -inkey server.key -out "$listener/$port.pfx" -passout pass:ik
  rm -f server.key server.csr server.ext server.crt
fi

for user_cn in "IK Testni Zdravnik" "IK Testna Zdravnica"; do
  if ! grep -q "CN=$user_cn\$" <(certmgr -list -c My 2>/dev/null); then
    new_key user.key
    openssl req -new -key user.key -out user.csr -subj "/C=SI/O=IK Test/CN=$user_cn" 2>/dev/null
    printf 'keyUsage=critical,digitalSignature,nonRepudiation,keyEncipherment\nextendedKeyUsage=clientAuth,emailProtection\n' > user.ext
    openssl x509 -req -in user.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 825 -sha256 \
      -extfile user.ext -out user.crt 2>/dev/null
    openssl pkcs12 -export -legacy -in user.crt -inkey user.key -out user.pfx -passout pass:ik
    certmgr -add -c -p ik My user.pfx >/dev/null
    certmgr -importKey -c -p ik My user.pfx >/dev/null
    # The certificate alone, in Base64, as a host hands it to Login.
    openssl x509 -in user.crt -outform DER | base64 -w0 > "${user_cn// /-}.b64"
    rm -f user.key user.csr user.ext user.pfx user.crt
  fi
done
card="$mono_dir/ik-test-card"
if [ ! -f "$card/pin" ]; then
  mkdir -p "$card"
  for container in HPC-Qualified HPC-Entry; do
    new_key card.key
    openssl req -new -key card.key -out card.csr -subj "/C=SI/O=IK Test/CN=IK Testni Zdravnik/OU=$container" 2>/dev/null
    printf 'keyUsage=critical,digitalSignature,nonRepudiation,keyEncipherment\nextendedKeyUsage=clientAuth,emailProtection\n' > card.ext
    openssl x509 -req -in card.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 825 -sha256 \
      -extfile card.ext -outform DER -out "$card/$container.cer" 2>/dev/null
    openssl x509 -inform DER -in "$card/$container.cer" -out card.crt
    openssl pkcs12 -export -legacy -in card.crt -inkey card.key -out card.pfx -passout pass:ik
    # Mono's own key store code writes the key (RSACryptoServiceProvider with the container's CspParameters).
    CARD_PFX="$dir/card.pfx" CARD_CONTAINER="$container" csharp -e '
      var key = ((System.Security.Cryptography.RSA)new System.Security.Cryptography.X509Certificates.X509Certificate2(
        System.Environment.GetEnvironmentVariable("CARD_PFX"), "ik",
        System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable).PrivateKey).ExportParameters(true);
      foreach (var keyNumber in new[] { -1, 2 }) {
        var parameters = new System.Security.Cryptography.CspParameters(1, "Gemalto Classic Card CSP") {
          KeyContainerName = System.Environment.GetEnvironmentVariable("CARD_CONTAINER") };
        if (keyNumber > 0) parameters.KeyNumber = keyNumber;
        var old = new System.Security.Cryptography.RSACryptoServiceProvider(parameters) { PersistKeyInCsp = false };
        old.Clear();
        var rsa = new System.Security.Cryptography.RSACryptoServiceProvider(parameters);
        rsa.ImportParameters(key);
        rsa.PersistKeyInCsp = true;
      }
      System.Console.WriteLine("key");' | grep -qx key
    rm -f card.key card.csr card.ext card.crt card.pfx
  done
  echo 1234 > "$card/pin"
fi
# The library opens the store as "MY", as Windows allows; Mono's store folders are case-sensitive.
[ -e "$mono_dir/certs/MY" ] || ln -s My "$mono_dir/certs/MY"
echo "Test certificates ready for https://localhost:$port/"
