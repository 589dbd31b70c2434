/* Stand-in for the native libopenssl.dll that Garvaren.net.Security calls (DllVerify).
 * Built with gcc against Debian's libssl into libopenssl.so, which Mono loads for
 * DllImport("libopenssl.dll"). It really verifies an RSA signature: SHA-1, PKCS#1 v1.5,
 * base64-encoded, over the first msglen bytes of message, with a PEM public key.
 * Returns 1 when the signature verifies, 0 when not. */
#include <string.h>
#include <openssl/bio.h>
#include <openssl/evp.h>
#include <openssl/pem.h>

int DllVerify(const char *message, int msglen, const char *signature, const char *publickey)
{
	int result = 0;
	int siglen = (int)strlen(signature);
	unsigned char *sig = OPENSSL_malloc(siglen / 4 * 3 + 3);
	BIO *bio = BIO_new_mem_buf(publickey, -1);
	EVP_PKEY *key = PEM_read_bio_PUBKEY(bio, NULL, NULL, NULL);
	EVP_MD_CTX *ctx = EVP_MD_CTX_new();
	int len = EVP_DecodeBlock(sig, (const unsigned char *)signature, siglen);
	/* EVP_DecodeBlock counts the '=' padding as zero bytes */
	while (len > 0 && siglen > 0 && signature[siglen - 1] == '=') { len--; siglen--; }
	if (key != NULL && len > 0
		&& EVP_DigestVerifyInit(ctx, NULL, EVP_sha1(), NULL, key) == 1
		&& EVP_DigestVerify(ctx, sig, len, (const unsigned char *)message, msglen) == 1)
		result = 1;
	EVP_MD_CTX_free(ctx);
	EVP_PKEY_free(key);
	BIO_free(bio);
	OPENSSL_free(sig);
	return result;
}
