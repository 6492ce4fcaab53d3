using Tokens;
using System.Collections.Generic;
using System.ComponentModel;

namespace Genomes
{
    //带具有相同长度的一组产品组成
    public sealed class BlockChain : List<Genome>, System.IComparable<BlockChain>
    {
        public int Level;

        /// <summary>
        /// Only genomes whose Start equals this level are accepted through TryAdd.
        /// </summary>
        public BlockChain(int l)
        {
            Level = l;
        }

        /// <summary>
        /// For members added through TryAdd this is Level times Count, e.g. 3 genomes at level 500
        /// give 1500.
        /// </summary>
        public int TotalSize
        {
            get
            {
                int sum = 0;

                ForEach(t =>
                {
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

        public bool TryAdd(Genome pro)
        {
            if (pro == null)
            {
                return false;
            }
            if (pro.Start == Level)
            {
                Add(pro);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The chain must not be empty, since the first genome's scaling is copied. On cancel,
        /// genomes locked so far stay locked.
        /// </summary>
        public void ApplyTemplate(TokenGroupList ti, BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs)
        {
            //第一个带的拼接串
            Genome first = new Genome(0, 0, 0);
            first.IsScaled = this[0].IsScaled;

            //第i种带， 同第一张重叠的带的个数2 
            int first_Ssn = 0, first_Ssn_2 = 0, atmp;

            Token[] ojtemp;

            //第一张带下小产品的个数
            int p_count = 0;

            //是否加入新种类的小产品
            bool is_add = true;

            int psws = 0;

            foreach (var t in this)
            {
                if (backgroundWorker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;

                    return;
                }

                psws = t.Fitness();

                if (psws >= ti.LastAvailableLevel())
                {
                    // A genome with the same fitness as the last packed one reuses its layout: it
                    // takes one token of each matching priority, starting after the tokens that
                    // genome held before packing.
                    if (first_Ssn == psws)
                    {

                        p_count = first.Count;

                        ojtemp = new Token[p_count];

                        is_add = true;

                        for (atmp = first_Ssn_2; atmp < p_count; atmp++)
                        {

                            ojtemp[atmp] = ti.TakeTokenFor(first[atmp].Priority);

                            if (ojtemp[atmp] == null)
                            {
                                is_add = false;

                                // If one priority has no token left, the tokens already taken for
                                // this genome are unreserved, and it is packed on its own instead.
                                for (int htyy = first_Ssn_2; htyy < atmp; htyy++)
                                {
                                    ojtemp[htyy].IsReserved = false;
                                }
                                break;
                            }
                        }

                        if (is_add)
                        {
                            for (int n = first_Ssn_2; n < p_count; n++)
                            {
                                t.TryAddToken(ojtemp[n]);
                            }

                            t.IsLocked = true;

                            continue;
                        }
                    }

                    first = t;
                    first_Ssn = psws;
                    // The count is saved before Pack so only tokens added by packing are copied to
                    // later genomes.
                    first_Ssn_2 = t.Count;

                    if (t.Pack(ti))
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
                return Level;
            }

            return Level - obj.Level;
        }
    }
}
