#!/bin/bash
# Test kartı: gerçek akıllı kartın (bir cihaz) yerine SoftHSM2 jetonu, ESHS'nin OCSP servisi yerine `openssl ocsp`.
# Kullanım: bash stubs/testkarti.sh KLASOR [PROGRAM_CIKTI_KLASORU]   kök, iki kart sertifikası, jeton (TESTKART, PIN 1234, SO PIN 5678)
#           bash stubs/testkarti.sh --ocsp KLASOR                    OCSP yanıtlayıcı, port $OCSP_PORT (öntanımlı 8089)
# Sonra: export SOFTHSM2_CONF=KLASOR/softhsm2.conf; kart kütüphanesi /usr/lib/softhsm/libsofthsm2.so
set -e
: "${1:?Kullanım: testkarti.sh KLASOR [PROGRAM_CIKTI_KLASORU] | --ocsp KLASOR}"
P=${OCSP_PORT:-8089}
if [ "$1" = --ocsp ]; then
	# openssl 3.0'da -port yalnız sayı alır (127.0.0.1:port kabul edilmez): tüm adreslerde dinler
	cd "$2"; exec openssl ocsp -index index.txt -port $P -rsigner kok.pem -rkey kok.key -CA kok.pem
fi
K=$(realpath -m "$1"); C=${2:+$(realpath -m "$2")}
rm -rf "$K"; mkdir -p "$K/tokens"; cd "$K"
openssl req -x509 -utf8 -newkey rsa:2048 -nodes -keyout kok.key -out kok.pem -days 3650 \
	-subj "/CN=Test Kök ESHS/O=Test Elektronik Sertifika Hizmet Sağlayıcısı/OU=Test Birimi/C=TR" 2>/dev/null
cat > ek.cnf <<EOF
keyUsage=critical,digitalSignature,nonRepudiation
certificatePolicies=2.16.792.1.61.0.1.5070.1.1
1.3.6.1.5.5.7.1.3=DER:30:0A:30:08:06:06:04:00:8E:46:01:01
authorityInfoAccess=OCSP;URI:http://127.0.0.1:$P
EOF
echo "directories.tokendir = $K/tokens" > softhsm2.conf
export SOFTHSM2_CONF=$K/softhsm2.conf
softhsm2-util --init-token --free --label TESTKART --pin 1234 --so-pin 5678 >/dev/null
: > index.txt
i=0
for s in "Ayşe Yılmaz/serialNumber=12345678901/O=Test Kurumu/OU=Bilgi İşlem/L=Ankara/C=TR/emailAddress=ayse@ornek.com.tr" \
	"Mehmet Öztürk/serialNumber=23456789012/O=Test Kurumu/OU=Muhasebe/L=İstanbul/C=TR/emailAddress=mehmet@ornek.com.tr"; do
	i=$((i+1))
	openssl req -new -utf8 -newkey rsa:2048 -nodes -keyout kart$i.key -subj "/CN=$s" 2>/dev/null |
		openssl x509 -req -CA kok.pem -CAkey kok.key -set_serial $((1000+i)) -days 730 -extfile ek.cnf -out kart$i.pem 2>/dev/null
	openssl x509 -in kart$i.pem -outform DER -out kart$i.der
	softhsm2-util --import kart$i.key --token TESTKART --label kart$i --id 0$i --pin 1234 >/dev/null
	pkcs11-tool --module /usr/lib/softhsm/libsofthsm2.so --token-label TESTKART --login --pin 1234 \
		--write-object kart$i.der --type cert --id 0$i --label kart$i >/dev/null
	# index.txt (openssl ca biçimi): durum, bitiş, iptal zamanı, seri, dosya, konu; ikinci kart iptal
	b=$(date -u -d "$(openssl x509 -in kart$i.pem -noout -enddate | cut -d= -f2)" +%y%m%d%H%M%SZ)
	r=$(openssl x509 -in kart$i.pem -noout -serial | cut -d= -f2)
	[ $i = 2 ] && printf 'R\t%s\t%s\t%s\tunknown\t/CN=kart%s\n' $b $(date -u +%y%m%d%H%M%SZ) $r $i >> index.txt ||
		printf 'V\t%s\t\t%s\tunknown\t/CN=kart%s\n' $b $r $i >> index.txt
done
if [ -n "$C" ]; then
	mkdir -p "$C/crt"; openssl x509 -in kok.pem -outform DER -out "$C/crt/kok.crt"
	L="$C/crt/CrtList.txt"
	grep -q '^N kok\.crt' "$L" 2>/dev/null || { [ -s "$L" ] && [ -n "$(tail -c1 "$L")" ] && echo >> "$L"; echo "N kok.crt" >> "$L"; }
fi
echo "Test kartı hazır: $K (SOFTHSM2_CONF=$K/softhsm2.conf)"
