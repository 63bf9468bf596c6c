/*
 * Collects the items built while turning parsed records into model objects, making each society,
 * publisher, author and artist name map to one shared object. Each Get method checks the cache; on
 * a miss it creates the object, caches it and records it in the result set. Works are only
 * recorded, not cached. Results are grouped by runtime type and read back as one flat sequence
 * through DataSet.
 */
using DevFsFunctions.Logging;
using MBOClassRepresentation;
using MBOClassRepresentation.Classes;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace CwrParserPlugin.Models
{
    public class CwrToMBOParseResult
    {
        private Dictionary<Type, HashSet<ItemBase>> _resultSet;
        private CwrToMBOCache _cache; 



        public CwrToMBOParseResult()
        {
            _resultSet = new Dictionary<Type, HashSet<ItemBase>>();
            _cache = new CwrToMBOCache();

            Log = new Log();
        }

        public IEnumerable<ItemBase> DataSet
        {
            get
            {
                // Lazily yields every recorded item group by group; adding items while this
                // enumeration is running throws InvalidOperationException.
                foreach (var kvp in _resultSet)
                    foreach (var item in kvp.Value)
                        yield return item;
            }
        }

        public Log Log { get; private set; }


        public CopyrightCollectingSociety GetSociety(string name)
        {
            var society = _cache.GetSociety(name);

            if (society == null)
            {
                society = new CopyrightCollectingSociety(name);
                _cache.AddSociety(society, name);
                AddItemToResultSet(society);
            }

            return society;
        }

        public Publisher GetPublisher(string publisherName)
        {
            var publisher = _cache.GetPublisher(publisherName);

            if (publisher == null)
            {
                publisher = new Publisher(publisherName);
                _cache.AddPublisher(publisher, publisherName);
                AddItemToResultSet(publisher);
            }

            return publisher;
        }



        public Author GetAuthor(string firstName, string lastName)
        {
            // The cache key joins the parts with a space, so "Ann" and "Lee" give "Ann Lee"; a
            // null part becomes empty, giving " Lee".
            var authorName = firstName + " " + lastName;

            var author = _cache.GetAuthor(authorName);

            if (author == null)
            {
                author = new Author(authorName);
                author.FirstName = firstName;
                author.LastName = lastName;
                _cache.AddAuthor(author, authorName);
                AddItemToResultSet(author);
            }

            return author;
        }

        public Artist GetArtist(string artistName)
        {
            // Trimming before lookup makes " Bob " and "Bob" the same cached artist; a null name
            // throws here.
            artistName = artistName.Trim();

            var artist = _cache.GetArtist(artistName);


            if (artist == null)
            {
                artist = new Artist(artistName);
                _cache.AddArtist(artist, artistName);
                AddItemToResultSet(artist);
            }

            return artist;
        }

        public void AddWork(Work work)
        {
            // Works bypass the cache, so whether a repeated work is stored twice depends on how
            // ItemBase defines equality for the HashSet.
            AddItemToResultSet(work);
        }





        private void AddItemToResultSet(ItemBase item)
        {
            // Groups by runtime type, so each subclass gets its own set even though it is passed
            // in as ItemBase.
            if (_resultSet.TryGetValue(item.GetType(), out var set))
                set.Add(item);
            else
                _resultSet.Add(item.GetType(), new HashSet<ItemBase>() { item });
        }
    }
}
