/*
 * Snapshots the clipboard's data object and text when an instance is constructed, then classifies
 * that text on demand. IsTripleList and IsPairList check per-line column counts, AllIntegers tries
 * to parse every cell, and IsValid and IsStructured combine these with HasText. Each property
 * recomputes from the snapshot on every read; the backing fields only keep the last result.
 */
using System;
using System.Windows.Forms;

namespace Parsing
{
    public sealed class ClipboardFormat
    {
        private bool hasTextValue, tripleListValue, pairListValue, allIntegersValue, resultValue;

        /// <summary>
        /// Set in field initializers, so the snapshot is taken at construction; clipboard access
        /// needs an STA thread.
        /// </summary>
        private IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();

        private string clipboardText = System.Windows.Forms.Clipboard.GetText();

        public bool IsValid
        {
            get
            {
                // The non-short-circuit & evaluates all three properties even when HasText is
                // false.
                if (HasText & IsPairList & AllIntegers)
                {
                    resultValue = true;
                }
                else
                {
                    resultValue = false;
                }

                return resultValue;
            }
        }

        public bool IsStructured
        {
            get
            {
                // A pair list must also be all integers, since IsPairList does not parse its fields.
                if (HasText)
                {
                    // && binds tighter than ||, so this is IsTripleList || (IsPairList &&
                    // AllIntegers); a triple list only needs integer second and third columns.
                    if (IsTripleList || IsPairList && AllIntegers)
                    {
                        resultValue = true;

                        return resultValue;
                    }
                }

                resultValue = false;

                return resultValue;
            }
        }

        public bool AllIntegers
        {
            get
            {
                // Line breaks become tabs and commas are dropped, so 1,200 parses as 1200 and
                // every cell of every line is tested.
                string textTemp = clipboardText.Replace('\r', '\t');
                textTemp = textTemp.Replace('\n', '\t');
                textTemp = textTemp.Replace(",", String.Empty);
                // Empty text yields no cells and so counts as all integers.
                string[] strArrays = textTemp.Split(new char[] { '\t', ';', ':' },
                    StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    int i = 0;
                    while (i < strArrays.Length)
                    {
                        int.Parse(strArrays[i]);

                        i++;
                    }

                    allIntegersValue = true;
                }
                catch (System.ArgumentException)
                {
                    allIntegersValue = false;
                }
                catch (FormatException)
                {
                    allIntegersValue = false;
                }
                catch (OverflowException)
                {
                    allIntegersValue = false;
                }

                return allIntegersValue;
            }
        }

        public bool IsTripleList
        {
            get
            {
                // Lines also split on spaces, so a first cell containing a space breaks its line
                // into pieces that fail the three-cell test.
                string textTemp = clipboardText.Replace(",", String.Empty);

                foreach (string dataLine in textTemp.Split(new char[] { '\r', '\n', ' ' },
                    StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] cells = dataLine.Split(new char[] { '\t', ';', ':' });

                    // Only the second and third cells must parse; the first may be any non-empty
                    // text.
                    if (cells.Length == 3 && cells[0].Length > 0 &&
                        cells[1].Length > 0 && cells[2].Length > 0)
                    {
                        try
                        {
                            int.Parse(cells[1]);
                            int.Parse(cells[2]);

                            tripleListValue = true;
                        }
                        catch (Exception)
                        {
                            tripleListValue = false;
                            break;
                        }
                    }
                    else
                    {
                        tripleListValue = false;
                        break;
                    }
                }

                // With no lines the loop never runs and the stored value is returned, which is
                // false on a new instance.
                return tripleListValue;
            }
        }

        public bool IsPairList
        {
            get
            {
                foreach (string dataLine in clipboardText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Cells are neither trimmed nor parsed here; each line needs exactly two
                    // non-empty cells, so "5\t" fails.
                    var pairs = dataLine.Split(new char[] { '\t', ';', ':' });

                    if (pairs.Length == 2 && pairs[0].Length > 0 && pairs[1].Length > 0)
                    {
                        pairListValue = true;
                    }
                    else
                    {
                        pairListValue = false;
                        break;
                    }
                }

                return pairListValue;
            }
        }

        public bool HasText
        {
            get
            {
                // A null data object counts as no text.
                if (dataObject != null && dataObject.GetDataPresent(DataFormats.Text))
                {
                    hasTextValue = true;

                    return hasTextValue;
                }

                hasTextValue = false;

                return hasTextValue;
            }
        }
    }
}
