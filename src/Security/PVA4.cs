/*
 * Computes request signatures with a four-step HMAC-SHA256 scheme: build a canonical request, hash
 * it, wrap the hex hash in a string-to-sign with a credential scope, then HMAC that string with a
 * key derived from the secret. GetSignature runs these steps in that order, and
 * GenerateAuthorizationHeader formats its result together with the key id and scope into a header
 * value.
 */
using Sellerix.Extensions;
using Sellerix.Protocol.Http.Attributes;
using System;
using System.Security.Cryptography;

namespace Sellerix.Protocol.Http.Security
{
    // https://yandex.cloud/ru/docs/iot-core/concepts/auth-in-mqtt-protocol#pva-4-algorithm
    public static class PVA4
    {
        public static byte[] Hash(byte[] data)
        {
            using var sha256 = SHA256.Create();
            return sha256.ComputeHash(data);
        }

        private static byte[] HmacSHA256(string data, byte[] key)
        {
            using var hmac = new HMACSHA256(key);
            return hmac.ComputeHash(data.GetUTF8Bytes());
        }

        /// <summary>
        /// Each HMAC output becomes the key for the next one: prefixed secret, then date stamp,
        /// region, service and the fixed terminator; changing any input or the order yields a
        /// different key.
        /// </summary>
        public static byte[] GetSignatureKey(string key, string dateStamp, string regionName, string serviceName)
        {
            //"PVA4" + key instead of "AWS4" + key to calculate an initial HMAC
            var kSecret = ("PVA4" + key).GetUTF8Bytes();
            var kDate = HmacSHA256(dateStamp, kSecret);
            var kRegion = HmacSHA256(regionName, kDate);
            var kService = HmacSHA256(serviceName, kRegion);
            return HmacSHA256("pva4_request", kService);
        }

        public static string Signature(string stringToSign, byte[] signingKey)
        {
            return HmacSHA256(stringToSign, signingKey).Hex();
        }

        /// <summary>
        /// Joins four lines with newline and no trailing newline: algorithm, timestamp, credential
        /// scope and the hex hash of the canonical request.
        /// </summary>
        public static string CreateStringToSign(string algorithm, DateTime date, string awsRegion, string awsService, string hashedCanonicalRequest)
        {
            var builder = new System.Text.StringBuilder()
                .Append(algorithm).Append('\n')
                .Append(RequestDate(date)).Append('\n')
                .Append(CredentialScope(date, awsRegion, awsService)).Append('\n')
                .Append(hashedCanonicalRequest);

            return builder.ToString();
        }

        public static string RequestDate(DateTime date)
        {
            // Gives eight date digits, a literal T, six time digits and a literal Z; no time-zone
            // conversion happens here, so the date is formatted exactly as the caller supplies it.
            return date.ToString("yyyyMMdd'T'HHmmss'Z'");
        }

        private static string CredentialScope(DateTime date, string awsRegion, string awsService)
        {
            // The same scope appears in the string-to-sign and in the Credential part of the
            // header, so both are built from this one method to stay in agreement.
            return $"{date:yyyyMMdd}/{awsRegion}/{awsService}/pva4_request"; 
        }

        public static string CanonicalRequest(string httpRequestMethod, string canonicalURI, string canonicalQueryString, string canonicalHeaders, string signedHeaders, string hashedRequestPayload)
        {
            var builder = new System.Text.StringBuilder()
                .Append(httpRequestMethod).Append('\n')
                .Append(canonicalURI).Append('\n')
                .Append(canonicalQueryString).Append('\n')
                .Append(canonicalHeaders).Append('\n')
                .Append(signedHeaders).Append('\n')
                .Append(hashedRequestPayload);

            return builder.ToString();
        }

        public static string GenerateAuthorizationHeader(DateTime date, string httpRequestMethod, string canonicalURI, string canonicalHeaders, string signedHeaders, string hashedRequestPayload, string algorithm, string awsRegion, string awsService, string apiSecretKey, string apiKey)
        {
            var signature = GetSignature(date, httpRequestMethod, canonicalURI, canonicalHeaders, signedHeaders, hashedRequestPayload, algorithm, awsRegion, awsService, apiSecretKey);

            return algorithm + " Credential=" + apiKey + "/" + CredentialScope(date, awsRegion, awsService) + ", SignedHeaders=" + signedHeaders + ", Signature=" + signature;
        }


        public static string GetSignature(DateTime date, string httpRequestMethod, string canonicalURI, string canonicalHeaders, string signedHeaders, string hashedRequestPayload, string algorithm, string awsRegion, string awsService, string apiSecretKey)
        {
            // The canonical query-string line is always empty here; the canonical request is
            // hashed as UTF-8 and hex-encoded before being signed.
            var canonicalRequestHashBytes = Hash(CanonicalRequest(httpRequestMethod, canonicalURI, "", canonicalHeaders, signedHeaders, hashedRequestPayload).GetUTF8Bytes());
            var canonicalRequestHash = canonicalRequestHashBytes.Hex();

            var stringToSign = CreateStringToSign(algorithm, date, awsRegion, awsService, canonicalRequestHash);
            // Key derivation uses the same date as the string-to-sign, cut to its date part.
            var signingKey = GetSignatureKey(apiSecretKey, date.ToString("yyyyMMdd"), awsRegion, awsService);
            return Signature(stringToSign, signingKey);
        }
    }
}
