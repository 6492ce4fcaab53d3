using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Parsing;
using Evolution;
using Genomes;
using Ranking;
using Tokens;
using Xunit;
using static Blizzard.Tests.Harness;

namespace Blizzard.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, part by part.
    /// </summary>
    public class RuleTests
    {
        public RuleTests()
        {
            // Token.Bonus is static and one test sets it to 2. xUnit builds a new instance for
            // each test, so this resets it every time.
            Token.Bonus = 0;
        }

        private static TokenGroupList Groups(params int[] amounts)
        {
            TokenGroupList groups = new TokenGroupList();
            foreach (int amount in amounts)
            {
                groups.AddToken(new Token(amount, ""));
            }
            groups.Sort();
            // Groups start sealed, and sealed groups count as unavailable, so everything is opened
            // here.
            groups.ForEach(group => group.IsSealed = false);
            return groups;
        }

        private static Signature Bar(int length, int span, params int[] pieces)
        {
            Signature bar = new Signature(length);
            foreach (int piece in pieces)
            {
                bar.Record(piece, "");
            }
            bar.Span = span;
            bar.IsFinal = true;
            bar.Trim();
            return bar;
        }

        /// <summary>
        /// Mutates every gene it is asked to at 15% or more, keeps the first parent, and never
        /// mutates at the 2% base rate.
        /// </summary>
        private sealed class TenthRandom : Random
        {
            public override int Next(int minValue, int maxValue)
            {
                // Next(0, 100) returns 10, the first tenth of the range.
                return minValue + (maxValue - minValue) / 10;
            }

            public override double NextDouble()
            {
                return 0.5;
            }
        }

        [Fact]
        public void FitnessTakesTheStartBranchWithinTheSpanAndScalesOtherwise()
        {
            Genome genome = new Genome(100, 10, 0);
            genome.Add(new Token(105, ""));
            // 100 − 105 = −5 on the signed value, while RawFitness gives the size, 5.
            Assert.Equal(-5, genome.Fitness());
            Assert.Equal(5, genome.RawFitness());

            genome.Clear();
            genome.Add(new Token(20, ""));
            genome.IsScaled = true;
            genome.Scale = 3;
            Assert.Equal(30, genome.Fitness());
        }

        [Fact]
        public void PackSearchesForTheLeastRemainderUntilTheThreshold()
        {
            Genome genome = new Genome(100, 0, 0);
            // 45 + 30 + 25 fills the bar exactly, which beats taking the largest piece, 50, first.
            Assert.True(genome.Pack(Groups(50, 45, 30, 25)));
            Assert.Equal(new[] { 45, 30, 25 }, genome.Select(token => token.Amount));
            Assert.Equal(0, genome.Fitness());

            genome = new Genome(100, 0, 0);
            // With a threshold of 5, the search stops at 50 + 45 = 95, since a remainder of 5 is
            // within the threshold.
            genome.Threshold = 5;
            Assert.True(genome.Pack(Groups(50, 45, 30, 25)));
            Assert.Equal(new[] { 50, 45 }, genome.Select(token => token.Amount));

            genome = new Genome(100, 0, 0);
            // No pair fits, because 85 + 30 and 80 + 30 both exceed 100. The single 85 leaves the
            // least, 15.
            Assert.True(genome.Pack(Groups(85, 80, 30)));
            Assert.Equal(new[] { 85 }, genome.Select(token => token.Amount));

            // Pack fails when not even one piece fits.
            Assert.False(new Genome(20, 0, 0).Pack(Groups(50)));
        }

        [Fact]
        public void TokenGroupsAreFoundBySealingAndUse()
        {
            TokenGroupList groups = new TokenGroupList();
            new[] { 50, 30, 50, 20 }.ToList().ForEach(amount => groups.AddToken(new Token(amount, "")));
            // Equal amounts share a group, and groups are sorted from longest down.
            Assert.Equal(new[] { 50, 30, 20 }, groups.Select(group => group.Level));
            Assert.Equal(new[] { 2, 1, 1 }, groups.Select(group => group.Count));
            // With every group sealed, the sentinels int.MaxValue and 0 come back.
            Assert.Equal(int.MaxValue, groups.LastAvailableLevel());
            Assert.Equal(0, groups.FirstAvailableLevel());
            Assert.Equal(20, groups.LastLevelWithToken());

            groups[0].IsSealed = false;
            groups[1].IsSealed = false;
            Assert.Equal(30, groups.LastAvailableLevel());
            Assert.Equal(50, groups.FirstAvailableLevel());
            // Using the only 30 and the only 20 leaves 50 as the last level with both availability
            // and a token.
            groups[1][0].IsUsed = true;
            groups[2][0].IsUsed = true;
            Assert.Equal(50, groups.LastAvailableLevel());
            Assert.Equal(50, groups.LastLevelWithToken());

            Token first = groups.TakeTokenFor(50);
            Assert.True(first.IsReserved);
            Assert.NotSame(first, groups.TakeTokenFor(50));
            Assert.Null(groups.TakeTokenFor(50));
            // The 30 group is unsealed, but its one token is used, so nothing can be taken.
            Assert.Null(groups.TakeTokenFor(30));
        }

        [Fact]
        public void SpeciesOpenOneChainPerStartAndScaleNeverBelowOne()
        {
            GenomePool pool = new GenomePool();
            pool.AddGenomes(120, 2, 0);
            pool.AddGenomes(80, 1, 0);
            SpeciesSet species = new SpeciesSet();
            pool.ForEach(species.Assign);
            // Bars of one length share a chain: two of 120 and one of 80.
            Assert.Equal(new[] { 2, 1 }, species.Select(chain => chain.Count));

            pool[0].Multiplier = 2;
            pool[1].Multiplier = 10;
            new SpeciesSet().Evaluate(pool, Groups(20), new BackgroundWorker(), new DoWorkEventArgs(null));
            // A multiplier of 2 gives a scale of 3. A multiplier of 10 would fall below one and is
            // held at 1.
            Assert.Equal(3f, pool[0].Scale);
            Assert.Equal(1f, pool[1].Scale);
        }

        [Fact]
        public void AChainCopiesAPackedLayoutOrPacksOnItsOwn()
        {
            GenomePool pool = new GenomePool();
            pool.AddGenomes(100, 2, 0);
            BlockChain chain = new BlockChain(100);
            pool.ForEach(genome => chain.TryAdd(genome));
            // Four 50s on two 100 bars: each bar gets 50, 50 and is locked.
            chain.ApplyTemplate(Groups(50, 50, 50, 50), new BackgroundWorker(), new DoWorkEventArgs(null));
            Assert.All(chain, genome => Assert.Equal(new[] { 50, 50 }, genome.Select(token => token.Amount)));
            Assert.All(chain, genome => Assert.True(genome.IsLocked));

            pool.ForEach(genome => { genome.Clear(); genome.IsLocked = false; });
            TokenGroupList groups = Groups(50, 50, 50, 30);
            chain.ApplyTemplate(groups, new BackgroundWorker(), new DoWorkEventArgs(null));
            // Only 50 + 30 fits on the second bar. Every token is marked used.
            Assert.Equal(new[] { 50, 30 }, chain[1].Select(token => token.Amount));
            Assert.All(groups.SelectMany(group => group), token => Assert.True(token.IsUsed));
        }

        [Fact]
        public void ALayoutCountsRepeatsLeftoversAndWhatIsPlaced()
        {
            TokenList pieces = new TokenList();
            pieces.FillWith(50, 4, "");
            pieces.FillWith(30, 1, "");
            GenomePool pool = new GenomePool();
            pool.AddGenomes(100, 3, 0);
            for (int i = 0; i < 4; i++)
            {
                // Bars 0 and 1 each get two 50s. Bar 2 stays empty and the 30 is left unplaced.
                pool[i / 2].TryAddToken(pieces[i]);
            }

            Sequence layout = new Sequence();
            layout.Build(pool, pieces);
            Assert.Equal(new[] { 1, 1, 2, 1 }, layout.Select(bar => bar.Level));
            Assert.Equal(new[] { false, true, false, false }, layout.Select(bar => bar.IsLinked));
            // TotalWeight and Score hold the unplaced 30, and Remainder holds the 200 placed.
            Assert.Equal(30, layout.TotalWeight);
            Assert.Equal(200, layout.Remainder);
            Assert.Equal(30, layout.Score);
            // A layout with a piece left over is not live, and RemoveDead drops it.
            Assert.False(layout.IsLive);

            pool[2].TryAddToken(pieces[4]);
            Sequence placed = new Sequence();
            placed.Build(pool, pieces);
            Assert.True(placed.IsLive);

            SequenceSet results = new SequenceSet();
            Assert.True(results.AddIfNew(layout));
            Assert.False(results.AddIfNew(layout));
            Assert.True(results.AddIfNew(placed));
            results.RemoveDead();
            Assert.Equal(new[] { placed }, results);
        }

        [Fact]
        public void LayoutsRankByScoreThenSpanThenRepeats()
        {
            Sequence low = new Sequence { Bar(100, 10) };
            Sequence high = new Sequence { Bar(100, 10) };
            low.Score = 5;
            high.Score = 9;
            Assert.True(low.CompareTo(high) < 0);

            // With equal scores, the larger span ranks first.
            Assert.True(new Sequence { Bar(100, 40) }.CompareTo(new Sequence { Bar(100, 10) }) < 0);

            Sequence repeated = new Sequence { Bar(100, 10), Bar(100, 10) };
            repeated[0].IsLinked = true;
            repeated[1].Level = 2;
            Sequence single = new Sequence { Bar(100, 10), Bar(90, 10) };
            // Two equal linked bars rank ahead of two different ones, and the weight comparer
            // agrees.
            Assert.True(repeated.CompareTo(single) < 0);
            Assert.True(new SequenceWeightComparer().Compare(repeated, single) < 0);
        }

        [Fact]
        public void EvolvingKeepsTheSizeAndPromotesAndMutatesABetterChampion()
        {
            // This gives four members of three genes each.
            Population population = new Population(3, 4, 10, 0.75f);
            foreach (ValueList member in population)
            {
                foreach (Sample gene in member)
                {
                    gene.IsActive = false;
                    gene.Weight = 0.75f;
                    gene.Rank = 0;
                }
                member.Values.Add(100);
            }
            // Member 2 alone has the lowest value, 10, and an active first gene, so it must become
            // champion.
            population[2][0].IsActive = true;
            population[2].Values[0] = 10;

            Population.Random = new TenthRandom();
            // Population.Random is static and is restored so other tests get real randomness.
            population.Evolve();
            Population.Random = new Random();

            Assert.Equal(4, population.Count);
            Assert.Equal(10, population.Champion.MinValue);
            Assert.Equal(new[] { true, false, false }, population.Champion.Select(gene => gene.IsActive));
            Assert.Contains(population.Champion, population.ChampionHistory);
            // No other member may equal the champion, which shows the copies were mutated.
            Assert.DoesNotContain(population.Skip(1), member => population.Champion.MatchesAll(member));
            Assert.All(population, member => Assert.Empty(member.Values));

            // A better champion later joins the history beside the first.
            population.ForEach(member => member.Values.Add(5));
            Population.Random = new TenthRandom();
            population.Evolve();
            Population.Random = new Random();
            Assert.Equal(new[] { 10, 5 }, population.ChampionHistory.Select(past => past.MinValue));
        }

        [Fact]
        public void ClipboardListsAreToldApart()
        {
            Func<string, bool[]> read = text =>
            {
                Clipboard.SetText(text);
                ClipboardFormat format = new ClipboardFormat();
                return new[] { format.IsTripleList, format.IsPairList, format.IsValid, format.AllIntegers };
            };
            // Names make a triple list, but it is not valid.
            Assert.Equal(new[] { true, false, false, false }, read("A\t1,200\t2\nB;800;3"));
            Assert.Equal(new[] { false, true, true, true }, read("1,200\t5\r\n800:3"));
            // A pair list with a non-numeric first column is not valid.
            Assert.Equal(new[] { false, true, false, false }, read("A\t5"));
            // Rows with different column counts are neither kind of list.
            Assert.Equal(new[] { false, false, false, true }, read("1200\t5\t2\n800\t3"));
            // A space is not a separator.
            Assert.Equal(new[] { false, false, false, false }, read("1200 5"));
            Assert.False(read("A\tB\t2")[0]);
        }

        [Fact]
        public void TheReportShowsLeftoversAndYieldByTheKerf()
        {
            using (NestingForm form = Open())
            {
                GenomePool stock = Get<GenomePool>(form, "stock_list");
                // Yield is taken against 15000 of stock: 6301 / 15000 = 42.00%.
                stock.AddGenomes(15000, 1, 0);
                Token.Bonus = 2;
                // With a bonus of 2, a span below it is shown as is (1). A span equal to it is
                // shown as the kerf word. Larger spans lose 2 (1203 → 1,201 and 2002 → 2,000).
                Sequence layout = new Sequence { Bar(6000, 1, 1200, 1200), Bar(4000, 2, 1000), Bar(3000, 1203, 500), Bar(2000, 2002) };
                layout.Remainder = 6301;
                string report = (string)Call(form, "Get_Report_Text", layout);
                string[] rows = report.Split('\n').Select(row => row.TrimEnd('\r')).ToArray();
                Assert.Contains(rows, row => row.StartsWith("6,000 ～ 1本") && row.Contains("1,200 x 2") && row.EndsWith("残＝1"));
                Assert.Contains(rows, row => row.StartsWith("4,000 ～ 1本") && row.EndsWith("残＝切代"));
                Assert.Contains(rows, row => row.StartsWith("3,000 ～ 1本") && row.EndsWith("残＝1,201"));
                Assert.Contains(rows, row => row.StartsWith("2,000 ～ 1本") && row.EndsWith("残＝2,000"));
                Assert.Contains("歩留=42.00%", rows);
                // The 2000 bar holds no pieces and is not counted, so four bars report three.
                Assert.Contains("3本使用します", rows);

                // 16000 / 15000 would be 106.67%, but the report shows 100%.
                layout.Remainder = 16000;
                report = (string)Call(form, "Get_Report_Text", layout);
                Assert.Contains("歩留=100%", report);
            }
        }
    }
}
