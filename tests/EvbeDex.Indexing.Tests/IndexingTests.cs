using System;
using System.Collections.Generic;
using System.Threading;
using EvbeDex.Indexing;
using EvbeDex.Indexing.NoiseWordFiltering;
using EvbeDex.Indexing.Stemming;
using Xunit;

namespace EvbeDex.Indexing.Tests
{
    public class IndexingTests
    {
        [Fact]
        public void SearchTermsAreStemmedAndNoiseWordsDropped()
        {
            // The way the ticket and comment viewers reduce a search to its index terms.
            IStemmer stemmer = StemmerFactory.Create("en-US");
            INoiseWordFilter filter = NoiseWordFilterFactory.Create("en-US");
            var terms = new List<string>();
            foreach (string word in "the printers were printing and jumping".Split(' '))
            {
                string stem = stemmer.GetStem(word);
                if (filter.IsNoiseWord(stem) || filter.IsShortWord(stem))
                    continue;
                terms.Add(stem);
            }
            Assert.Equal(new[] { "printer", "print", "jump" }, terms);
        }

        [Fact]
        public void StemmerHandlesItsSpecialWords()
        {
            IStemmer stemmer = StemmerFactory.Create("en-US");
            Assert.Equal("sky", stemmer.GetStem("skies"));
            Assert.Equal("die", stemmer.GetStem("dying"));
        }

        private class CountingIndexer : IIndexer
        {
            public int Remaining = 3;
            public DateTime? SuspendUntilUTC { get; set; }
            public long Count { get { return Remaining; } }
            public bool Next()
            {
                if (Remaining == 0) return false;
                Remaining--;
                return true;
            }
        }

        [Fact]
        public void EngineRunsIndexersUntilAllRecordsAreUpdated()
        {
            var indexer = new CountingIndexer();
            var suspended = new CountingIndexer { SuspendUntilUTC = DateTime.UtcNow.AddHours(1) };
            var engine = new Engine(indexer, suspended);
            var done = new ManualResetEvent(false);
            engine.AllRecordsUpdated += (s, e) => done.Set();
            engine.Start();
            Assert.True(done.WaitOne(10000));
            engine.Stop();
            Assert.Equal(0, indexer.Remaining);
            Assert.Equal(3, suspended.Remaining);
        }
    }
}
