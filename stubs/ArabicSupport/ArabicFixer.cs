// Stand-in for the ArabicSupport plug-in: shapes Arabic letters into their presentation forms (isolated, initial,
// medial, final, lam-alef ligatures) and puts right-to-left lines in left-to-right display order, keeping runs of
// Latin letters and digits in reading order. A line without Arabic letters is left as it is.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Isolated presentation form of U+0621..U+064A (0: none); final = +1, initial = +2, medial = +3.
        private static readonly int[] Isolated =
        {
            0xFE80, 0xFE81, 0xFE83, 0xFE85, 0xFE87, 0xFE89, 0xFE8D, 0xFE8F, 0xFE93, 0xFE95, 0xFE99, 0xFE9D, 0xFEA1,
            0xFEA5, 0xFEA9, 0xFEAB, 0xFEAD, 0xFEAF, 0xFEB1, 0xFEB5, 0xFEB9, 0xFEBD, 0xFEC1, 0xFEC5, 0xFEC9, 0xFECD,
            0, 0, 0, 0, 0, 0, 0xFED1, 0xFED5, 0xFED9, 0xFEDD, 0xFEE1, 0xFEE5, 0xFEE9, 0xFEED, 0xFEEF, 0xFEF1
        };
        // Letters that join only to the letter before them.
        private const string RightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
        private const string Alefs = "\u0622\u0623\u0625\u0627"; // lam + these: ligatures U+FEF5, FEF7, FEF9, FEFB
        private const char Lam = '\u0644';
        private const char Tatweel = '\u0640';

        public static string Fix(string str, bool showTashkeel = false, bool useHinduNumbers = true)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = FixLine(lines[i], showTashkeel, useHinduNumbers);
            }
            return string.Join("\n", lines);
        }

        private static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
        {
            if (!StartsRightToLeft(line))
            {
                return line;
            }
            StringBuilder input = new StringBuilder();
            foreach (char c in line)
            {
                if (IsTashkeel(c) && !showTashkeel)
                {
                    continue;
                }
                input.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)(c - '0' + 0x0660) : c);
            }
            return Reorder(Shape(input.ToString()));
        }

        // Paragraph direction: the first letter decides (right-to-left when it is Arabic).
        private static bool StartsRightToLeft(string line)
        {
            foreach (char c in line)
            {
                if (IsArabic(c))
                {
                    return true;
                }
                if (char.IsLetter(c))
                {
                    return false;
                }
            }
            return false;
        }

        private static string Shape(string s)
        {
            StringBuilder output = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                char type = JoiningType(c);
                if (type != 'D' && type != 'R' || c == Tatweel)
                {
                    output.Append(c);
                    continue;
                }
                int previous = Neighbour(s, i, -1), next = Neighbour(s, i, 1);
                bool joinsPrevious = previous >= 0 && JoiningType(s[previous]) == 'D';
                int alef = c == Lam && next >= 0 ? Alefs.IndexOf(s[next]) : -1;
                if (alef >= 0)
                {
                    output.Append((char)(0xFEF5 + 2 * alef + (joinsPrevious ? 1 : 0)));
                    output.Append(s, i + 1, next - i - 1); // marks between lam and alef stay with the ligature
                    i = next;
                    continue;
                }
                bool joinsNext = type == 'D' && next >= 0 && "DR".IndexOf(JoiningType(s[next])) >= 0;
                int form = joinsPrevious ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
                output.Append((char)(Isolated[c - 0x0621] + form));
            }
            return output.ToString();
        }

        // Index of the nearest character before (step -1) or after (step 1) that is not a mark, or -1.
        private static int Neighbour(string s, int i, int step)
        {
            for (i += step; i >= 0 && i < s.Length; i += step)
            {
                if (!IsTashkeel(s[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        // D: joins on both sides, R: joins the letter before only, U: does not join, T: mark (transparent).
        private static char JoiningType(char c)
        {
            if (IsTashkeel(c))
            {
                return 'T';
            }
            if (c == Tatweel)
            {
                return 'D';
            }
            if (c < 0x0621 || c > 0x064A || Isolated[c - 0x0621] == 0 || c == '\u0621')
            {
                return 'U';
            }
            return RightJoining.IndexOf(c) >= 0 ? 'R' : 'D';
        }

        private static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u0652') || c == '\u0670';
        }

        private static bool IsArabic(char c)
        {
            return (c >= '\u0600' && c <= '\u06FF' && !char.IsDigit(c)) || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }

        // Runs of Latin letters and digits (with the spaces and signs between them) keep their order; the line as a
        // whole is reversed, Arabic runs letter by letter with their marks kept after the letter, brackets mirrored.
        private static string Reorder(string s)
        {
            int n = s.Length;
            bool[] ltr = new bool[n];
            int lastStrong = -1; // -1: none, 0: right-to-left, 1: left-to-right
            for (int i = 0; i < n; i++)
            {
                if (IsArabic(s[i]) || IsTashkeel(s[i]))
                {
                    lastStrong = 0;
                }
                else if (char.IsLetterOrDigit(s[i]))
                {
                    ltr[i] = true;
                    lastStrong = 1;
                }
                else if (lastStrong == 1)
                {
                    int j = i;
                    while (j < n && !char.IsLetterOrDigit(s[j]) && !IsArabic(s[j]) && !IsTashkeel(s[j]))
                    {
                        j++;
                    }
                    bool between = j < n && !IsArabic(s[j]) && !IsTashkeel(s[j]);
                    for (int k = i; k < j; k++)
                    {
                        ltr[k] = between;
                    }
                    i = j - 1;
                }
            }
            List<string> runs = new List<string>();
            for (int start = 0; start < n;)
            {
                int end = start;
                while (end < n && ltr[end] == ltr[start])
                {
                    end++;
                }
                string run = s.Substring(start, end - start);
                runs.Add(ltr[start] ? run : ReverseClusters(run));
                start = end;
            }
            runs.Reverse();
            return string.Concat(runs);
        }

        private static string ReverseClusters(string run)
        {
            List<string> clusters = new List<string>();
            for (int i = 0; i < run.Length; i++)
            {
                if (IsTashkeel(run[i]) && clusters.Count > 0)
                {
                    clusters[clusters.Count - 1] += run[i];
                }
                else
                {
                    int mirror = "()[]{}<>".IndexOf(run[i]);
                    clusters.Add(mirror < 0 ? run[i].ToString() : "()[]{}<>"[mirror ^ 1].ToString());
                }
            }
            clusters.Reverse();
            return string.Concat(clusters);
        }
    }
}
