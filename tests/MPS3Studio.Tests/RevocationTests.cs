/*
 * Tests of the revocation list: the signed list's parsing and verification with a key pair made
 * here, its canonical text, the refresh through a served HTTP answer, and the release record that
 * needs a verified list.
 */
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using MPS3Studio.Security;
using Xunit;

namespace MPS3Studio.Tests;

public sealed class RevocationTests
{
    private const string Id = "0F8FAD5B-D9CB-469F-A165-70867728950E";
    /// <summary>
    /// A new P-256 key pair is made on each run; its public key goes straight to
    /// TryParseAndVerifySignedList, while the service's own key is a different one, so a refresh
    /// rejects lists signed here.
    /// </summary>
    private static readonly ECDsa TestKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
    private static readonly string TestPublicKeyPem = TestKey.ExportSubjectPublicKeyInfoPem();

    /// <summary>
    /// The ID appears three times, in braces, in capitals and in lower case, next to one other ID,
    /// so parsing has to fold them into lower-case IDs.
    /// </summary>
    private static RevocationListPayload Payload() => new()
    {
        SchemaVersion = 1,
        Product = "MPS3Studio",
        ListVersion = 12,
        GeneratedAtUtc = "2026-12-01T10:20:30Z",
        RevokedLicenseIds = ["{" + Id + "}", "ffffffff-0000-4000-8000-000000000001", Id.ToLowerInvariant()]
    };

    private static byte[] Sign(RevocationListPayload payload, DSASignatureFormat format = DSASignatureFormat.Rfc3279DerSequence)
    {
        byte[] signature;
        try
        {
            // The signature covers the canonical bytes, not the JSON text; DER is the default
            // format, and the p1363 case shows that the fixed-field format is refused.
            signature = TestKey.SignData(RevocationService.BuildCanonicalPayload(payload), HashAlgorithmName.SHA256, format);
        }
        catch (InvalidDataException)
        {
            // A payload that can't be put in canonical form gets a signature of nothing.
            signature = TestKey.SignData([], HashAlgorithmName.SHA256, format);
        }

        // The body is the JSON of a SignedRevocationList that holds the payload and the Base64
        // signature, in the form the server sends.
        return JsonSerializer.SerializeToUtf8Bytes(new SignedRevocationList { Payload = payload, SignatureBase64 = Convert.ToBase64String(signature) });
    }

    [Fact]
    public void SignedList_IsAcceptedWithItsIdsNormalized()
    {
        Assert.True(RevocationService.TryParseAndVerifySignedList(Sign(Payload()), TestPublicKeyPem, out var list));

        // Braces are removed, case is lowered and the duplicate is dropped, keeping the order of
        // first appearance.
        Assert.Equal(["0f8fad5b-d9cb-469f-a165-70867728950e", "ffffffff-0000-4000-8000-000000000001"], list!.Payload.RevokedLicenseIds);
        Assert.Equal(12, list.Payload.ListVersion);
    }

    [Fact]
    public void CanonicalPayload_IsItsExactText()
    {
        Assert.Equal(
            "MPS3Studio-Revocation-List-V1\nPRODUCT:MPS3Studio\nLIST_VERSION:12\nGENERATED_AT_UTC:2026-12-01T10:20:30Z\n" +
            "LICENSE:0f8fad5b-d9cb-469f-a165-70867728950e\nLICENSE:ffffffff-0000-4000-8000-000000000001\n",
            Encoding.UTF8.GetString(RevocationService.BuildCanonicalPayload(Payload())));
    }

    /// <summary>
    /// Each name selects one change made in SignedList_IsRefused.
    /// </summary>
    public static TheoryData<string> Refusals => new() { "changed", "product", "schema", "empty id", "fraction", "offset", "p1363" };

    [Theory]
    [MemberData(nameof(Refusals))]
    public void SignedList_IsRefused(string fault)
    {
        var payload = Payload();
        switch (fault)
        {
            case "product": payload.Product = "Other"; break;
            case "schema": payload.SchemaVersion = 2; break;
            // Adds an all-zero GUID to the IDs.
            case "empty id": payload.RevokedLicenseIds.Add(Guid.Empty.ToString()); break;
            // A time with a fraction of a second is refused.
            case "fraction": payload.GeneratedAtUtc = "2026-12-01T10:20:30.5Z"; break;
            // A time with an offset instead of Z is refused.
            case "offset": payload.GeneratedAtUtc = "2026-12-01T10:20:30+02:00"; break;
        }

        byte[] body = Sign(payload, fault == "p1363" ? DSASignatureFormat.IeeeP1363FixedFieldConcatenation : DSASignatureFormat.Rfc3279DerSequence);
        // Editing ListVersion after signing leaves the signature over the old value.
        if (fault == "changed")
            body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("\"ListVersion\":12", "\"ListVersion\":13"));

        Assert.False(RevocationService.TryParseAndVerifySignedList(body, TestPublicKeyPem, out var list));
        Assert.Null(list);
    }

    /// <summary>
    /// Answers every request with the given function and keeps the last request so a test can
    /// inspect it.
    /// </summary>
    private sealed class Handler(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
    {
        public HttpRequestMessage? Request { get; private set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            // A cancelled token throws here, before any answer is built.
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(answer(request));
        }
    }

    /// <summary>
    /// A body whose length the content can't compute, so only the reading loop can cap it; it
    /// stays readable after disposal so the test can see how far it was read.
    /// </summary>
    private sealed class UnsizedStream(byte[] data) : MemoryStream(data)
    {
        /// <summary>
        /// Without seeking, StreamContent can't compute a length, so the body's size is only known
        /// by reading it.
        /// </summary>
        public override bool CanSeek => false;
        protected override void Dispose(bool disposing) { }
    }

    private static async Task<bool> Refresh(Handler handler, CancellationToken token = default)
    {
        // The service sends through the handler, so no request leaves the test.
        using var service = new RevocationService(handler);
        bool refreshed = await service.TryRefreshAsync(token);
        // Whatever the answer, no refresh here leaves the test ID revoked or a valid list cached.
        Assert.False(service.IsRevoked(Id));
        Assert.False(service.HasValidCachedList);
        return refreshed;
    }

    [Fact]
    public async Task Refresh_AsksForAnUncachedListWithVersionAndNonce()
    {
        var handler = new Handler(_ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(Sign(Payload())) });

        // Signed by the test key, not by the provider's.
        Assert.False(await Refresh(handler));

        var request = handler.Request!;
        // The request must bypass caches, with both no-cache and no-store set.
        Assert.True(request.Headers.CacheControl!.NoCache);
        Assert.True(request.Headers.CacheControl.NoStore);
        Assert.Equal("https://updates.example/mps3studio/revocations.json", request.RequestUri!.GetLeftPart(UriPartial.Path));
        // The query carries the application version, 1.0.0, and a nonce of 32 lower-case hex
        // digits.
        Assert.Matches("^\\?version=1\\.0\\.0&nonce=[0-9a-f]{32}$", request.RequestUri.Query);
    }

    [Fact]
    public async Task Refresh_FailsOnErrorsOversizeAndCancellation()
    {
        Assert.False(await Refresh(new Handler(_ => new HttpResponseMessage(HttpStatusCode.InternalServerError))));

        // With a declared Content-Length of 2 MiB, the refresh must refuse the body before reading
        // it, so the stream stays at position 0.
        var declared = new UnsizedStream(new byte[2 * 1_048_576]);
        var declaredContent = new StreamContent(declared);
        declaredContent.Headers.ContentLength = 2 * 1_048_576;
        Assert.False(await Refresh(new Handler(_ => new HttpResponseMessage(HttpStatusCode.OK) { Content = declaredContent })));
        Assert.Equal(0, declared.Position);

        var streamed = new UnsizedStream(new byte[2 * 1_048_576]);
        // With no declared length, the body is read until it passes 1,048,576 bytes, and the
        // position shows that reading stopped at most 8192 bytes beyond that.
        Assert.False(await Refresh(new Handler(_ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StreamContent(streamed) })));
        Assert.InRange(streamed.Position, 1_048_577, 1_048_576 + 8192);

        // The token is already cancelled, so the handler throws and the refresh returns false.
        Assert.False(await Refresh(new Handler(_ => new HttpResponseMessage(HttpStatusCode.OK)), new CancellationToken(canceled: true)));
    }

    [Fact]
    public void SyncState_NeedsAVerifiedList()
    {
        // The handler answers 404, so no signed list is ever obtained.
        using var service = new RevocationService(new Handler(_ => new HttpResponseMessage(HttpStatusCode.NotFound)));

        Assert.False(RevocationSyncState.TryAuthorizeCurrentRelease(service, out string error));
        // This is the message saying that no signed revocation list is saved.
        Assert.Equal("Подписанный список отозванных лицензий не сохранён.", error);
        Assert.False(RevocationSyncState.IsCurrentReleaseAuthorized(service));
    }
}
