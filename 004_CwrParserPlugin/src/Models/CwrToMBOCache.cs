/*
 * Keeps four name-keyed lookup tables (societies, publishers, authors and artists) so a caller can
 * find an object it already built for a name. Each table is created on its first add. Each lookup
 * returns null until then, or when the name is absent. Callers should look up before adding,
 * because adding a name that is already present throws.
 */
using MBOClassRepresentation.Classes;
using System.Collections.Generic;

namespace CwrParserPlugin.Models
{
    public class CwrToMBOCache
    {
        /// <summary>
        /// Created lazily in AddSociety and null until then, which GetSociety treats as an empty
        /// table; keys use the default case-sensitive string comparison.
        /// </summary>
        private Dictionary<string, CopyrightCollectingSociety> _societyCache;
        private Dictionary<string, Publisher> _publisherCache;
        private Dictionary<string, Author> _authorCache;
        private Dictionary<string, Artist> _artistCache;

        public CopyrightCollectingSociety GetSociety(string name)
        {
            if (_societyCache == null) return null;

            CopyrightCollectingSociety society;

            // Once the table exists, a null name throws ArgumentNullException here, but before the
            // first add it simply returns null.
            _societyCache.TryGetValue(name, out society);

            return society;
        }

        public void AddSociety(CopyrightCollectingSociety society, string name)
        {
            if (_societyCache == null) _societyCache = new Dictionary<string, CopyrightCollectingSociety>();
            // Dictionary.Add throws ArgumentException on a duplicate name, so the caller must
            // check GetSociety first.
            _societyCache.Add(name, society);
        }

        public Publisher GetPublisher(string name)
        {
            if (_publisherCache == null) return null;

            Publisher publisher = null;

            _publisherCache.TryGetValue(name, out publisher);

            return publisher;
        }

        public void AddPublisher(Publisher publisher, string publisherName)
        {
            if (_publisherCache == null) _publisherCache = new Dictionary<string, Publisher>();
            _publisherCache.Add(publisherName, publisher);
        }

        public Author GetAuthor(string authorName)
        {
            if (_authorCache == null) return null;

            Author author = null;

            _authorCache.TryGetValue(authorName, out author);

            return author;
        }

        public void AddAuthor(Author author, string authorName)
        {
            if (_authorCache == null) _authorCache = new Dictionary<string, Author>();
            _authorCache.Add(authorName, author);
        }

        public Artist GetArtist(string artistName)
        {
            if (_artistCache == null) return null;

            Artist artist = null;

            _artistCache.TryGetValue(artistName, out artist);

            return artist;
        }

        public void AddArtist(Artist artist, string artistName)
        {
            if (_artistCache == null) _artistCache = new Dictionary<string, Artist>();
            _artistCache.Add(artistName, artist);
        }
    }
}
