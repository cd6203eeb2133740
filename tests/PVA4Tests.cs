/*
 * Checks PVA4 signing against fixed expected values. It covers the payload hash of a small JSON
 * body and the signature made from time, method, path, canonical and signed headers, hash,
 * algorithm, service name, version and secret. It also covers the authorization header that wraps
 * that signature with the access key.
 */
using System;
using Sellerix.Extensions;
using Sellerix.Protocol.Http.Security;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class PVA4Tests
    {
        /// <summary>
        /// Expected values computed with Python's hmac and hashlib, following the steps in PVA4.cs.
        /// </summary>
        [Fact]
        public void SignatureAndAuthorizationHeader_MatchIndependentComputation()
        {
            var date = new DateTime(2024, 1, 5, 10, 20, 30, DateTimeKind.Utc);
            const string canonicalHeaders = "content-type:application/json\nhost:http://localhost/\nx-pva-date:20240105T102030Z\n";
            const string signedHeaders = "Content-Type;host;x-pva-date";
            // Hex writes two lower-case digits per byte, so a 32-byte hash is 64 characters.
            string payloadHash = PVA4.Hash("{\"Name\":\"alice\"}".GetUTF8Bytes()).Hex();
            Assert.Equal("e5c38e1ca857e984c4fb912516c090058559db4851d8d67dd07d3ad32d69b6a8", payloadHash);
            const string signature = "be723d705cc89f93da9928c30011cedb77fc4d3bba3df0cd3f0a4e4035407b92";

            Assert.Equal(signature, PVA4.GetSignature(date, "Post", "user/login", canonicalHeaders, signedHeaders,
                payloadHash, "PVA4-HMAC-SHA256", "api", "1.0", "secret"));
            // The credential scope is the access key, the signing day as yyyyMMdd, the service,
            // the version and the fixed pva4_request. The Signature part must equal GetSignature's
            // result for the same inputs.
            Assert.Equal("PVA4-HMAC-SHA256 Credential=key/20240105/api/1.0/pva4_request, SignedHeaders=" + signedHeaders + ", Signature=" + signature,
                PVA4.GenerateAuthorizationHeader(date, "Post", "user/login", canonicalHeaders, signedHeaders,
                    payloadHash, "PVA4-HMAC-SHA256", "api", "1.0", "secret", "key"));
        }
    }
}
