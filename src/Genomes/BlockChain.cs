/*
 * Groups genomes of one level: TryAdd admits only a genome whose Start equals Level, and chains
 * sort by Level. ApplyTemplate walks the genomes whose fitness reaches the groups' last available
 * level. Each one first tries to copy the tokens that the current template received from Pack,
 * reserving matching tokens from the groups. If that fails, it is packed itself and becomes the
 * new template.
 */
using Tokens;
using System.Collections.Generic;
using System.ComponentModel;

namespace Genomes
{
    //带具有相同长度的一组产品组成
    public sealed class BlockChain : List<Genome>, System.IComparable<BlockChain>
    {
        public int Level;

        public BlockChain(int level)
        {
            Level = level;
        }

        public int TotalSize
        {
            get
            {
                int sum = 0;

                ForEach(t =>
                {
                    // Adds each genome's Start; when only TryAdd was used, that is Level times
                    // Count.
                    sum += t.Start;
                });

                return sum;
            }
        }

        public int PendingCount
        {
            get
            {
                int noRequiredCountVal = 0;

                ForEach(t =>
                {
                    if (t.IsLocked == false)
                    {
                        noRequiredCountVal++;
                    }
                });

                return noRequiredCountVal;
            }
        }

        public bool TryAdd(Genome genome)
        {
            if (genome == null)
            {
                return false;
            }
            if (genome.Start == Level)
            {
                Add(genome);

                return true;
            }

            return false;
        }

        public void ApplyTemplate(TokenGroupList groups, BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs)
        {
            //第一个带的拼接串
            Genome first = new Genome(0, 0, 0);
            // Reads this[0], so the chain must not be empty.
            first.IsScaled = this[0].IsScaled;

            //第i种带， 同第一张重叠的带的个数2 
            int first_fitness = 0, first_count = 0, i;

            Token[] taken;

            //第一张带下小产品的个数
            int p_count = 0;

            //是否加入新种类的小产品
            bool is_add = true;

            int fitness = 0;

            foreach (var t in this)
            {
                // Cancellation leaves earlier genomes with the tokens and locks they already
                // received.
                if (backgroundWorker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;

                    return;
                }

                fitness = t.Fitness();

                if (fitness >= groups.LastAvailableLevel())
                {
                    // Equal fitness reuses the template: only tokens at indices from first_count,
                    // the template's count before Pack, up to its current count are requested.
                    if (first_fitness == fitness)
                    {

                        p_count = first.Count;

                        taken = new Token[p_count];

                        is_add = true;

                        // Example: a template with 2 tokens before Pack and 5 after requests
                        // tokens 2, 3 and 4 by those priorities.
                        for (i = first_count; i < p_count; i++)
                        {

                            taken[i] = groups.TakeTokenFor(first[i].Priority);

                            if (taken[i] == null)
                            {
                                // Releases this attempt's reservations; the genome then falls
                                // through and becomes the new template.
                                is_add = false;

                                for (int j = first_count; j < i; j++)
                                {
                                    taken[j].IsReserved = false;
                                }
                                break;
                            }
                        }

                        if (is_add)
                        {
                            for (int n = first_count; n < p_count; n++)
                            {
                                t.TryAddToken(taken[n]);
                            }

                            t.IsLocked = true;

                            continue;
                        }
                    }

                    first = t;
                    first_fitness = fitness;
                    first_count = t.Count;

                    // Pack's result only decides the lock; the genome becomes the template either
                    // way.
                    if (t.Pack(groups))
                    {
                        t.IsLocked = true;
                    }
                }
            }
        }

        public int CompareTo(BlockChain obj)
        {
            if (obj == null)
            {
                // Against null, a chain with positive Level sorts after it.
                return Level;
            }

            return Level - obj.Level;
        }
    }
}
