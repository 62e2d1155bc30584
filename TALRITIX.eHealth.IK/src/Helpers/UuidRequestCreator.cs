/*
 * Serves in-memory documents as WebRequest responses. Callers store bytes under a key with
 * AddToStream; once this creator is registered for a URI prefix, a request for that URI reads the
 * stored bytes back. One static dictionary holds the documents for all instances and threads, and
 * every access locks on it. Entries stay until ClearAll runs or the same key is stored again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Vrača dokumente, dodane v pomnilnik, za sklice "uuid:..." v digitalnem podpisu (predpona "uuid" za WebRequest).
    /// </summary>
    public class UuidRequestCreator : IWebRequestCreate
    {
        /// <summary>
        /// Keys compare case-insensitively, so "uuid:abc" and "UUID:ABC" find the same document.
        /// </summary>
        private static readonly Dictionary<string, byte[]> documents = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static void AddToStream(string uuidKey, Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                // Copies from the stream's current position to its end; the caller keeps ownership
                // of the stream and disposes it.
                stream.CopyTo(buffer);
                lock (documents)
                {
                    // Storing under an existing key replaces the earlier bytes.
                    documents[uuidKey] = buffer.ToArray();
                }
            }
        }

        public static void ClearAll()
        {
            lock (documents)
            {
                documents.Clear();
            }
        }

        public WebRequest Create(Uri uri)
        {
            return new UuidRequest(uri);
        }

        private class UuidRequest : WebRequest
        {
            private readonly Uri uri;

            public UuidRequest(Uri uri)
            {
                this.uri = uri;
            }

            public override Uri RequestUri => uri;

            public override WebResponse GetResponse()
            {
                byte[] document;
                lock (documents)
                {
                    // Looks up by OriginalString, so the stored key must match the URI text as
                    // written (case aside), not a normalized form of it.
                    if (!documents.TryGetValue(uri.OriginalString, out document))
                    {
                        // A missing key surfaces as a WebException with ProtocolError status, as a
                        // failed web request would.
                        throw new WebException("Dokument " + uri.OriginalString + " ni na voljo.", WebExceptionStatus.ProtocolError);
                    }
                }
                return new UuidResponse(uri, document);
            }
        }

        private class UuidResponse : WebResponse
        {
            private readonly Uri uri;
            private readonly byte[] document;

            public UuidResponse(Uri uri, byte[] document)
            {
                this.uri = uri;
                this.document = document;
            }

            public override Uri ResponseUri => uri;

            public override long ContentLength => document.Length;

            public override string ContentType => "text/xml";

            public override Stream GetResponseStream()
            {
                // Each call gets a new read-only stream over the same stored array, so several
                // readers never share a position.
                return new MemoryStream(document, false);
            }
        }
    }
}
