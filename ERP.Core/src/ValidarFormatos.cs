/*
 * Normalizes one raw cell value toward the type a property expects, chosen by the type name passed
 * in propinfoname. Each case converts only some input types and returns everything else unchanged,
 * as does any unknown type name. Wherever a branch calls val.GetType(), val must not be null.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Core
{
    public class ValidarFormatos
    {
        public object ValidarFormato(object val, string propinfoname, string tipoforzado = null, bool TieneValor = true)
        {
            switch (propinfoname)
            {
                case "Boolean":
                    {
                        // Boolean results are ints 1 or 0, not bool: the double 1 becomes int 1,
                        // while doubles other than 0 or 1 stay as they are.
                        if ((val.GetType() == typeof(double)))
                        {
                            if (Convert.ToDouble(val) == 0)
                                val = 0;
                            if (Convert.ToDouble(val) == 1)
                                val = 1;
                        }
                        else if ((val.GetType() == typeof(string)))
                        {
                            if (Convert.ToString(val) == "")
                                val = 0;
                            if (Convert.ToString(val) == "1")
                                val = 1;
                            if (Convert.ToString(val) == "0")
                                val = 0;
                            // After the exact checks, the Left(1) of the trimmed, lower-case text
                            // decides the result: v, s, t or x give 1, and f or n give 0. Text
                            // that matches none of them, such as abc, stays a string.
                            if (Convert.ToString(val).ToLower().Trim(' ').Left(1) == "v")
                                val = 1;
                            if (Convert.ToString(val).ToLower().Trim(' ').Left(1) == "f")
                                val = 0;
                            if (Convert.ToString(val).ToLower().Trim(' ').Left(1) == "s")
                                val = 1;
                            if (Convert.ToString(val).ToLower().Trim(' ').Left(1) == "n")
                                val = 0;
                            if (Convert.ToString(val).ToLower().Trim(' ').Left(1) == "t")
                                val = 1;
                            if (Convert.ToString(val).ToLower().Trim(' ').Left(1) == "x")
                                val = 1;
                        }
                        else if ((val.GetType() == typeof(bool)))
                        {
                            // A bool's text is True or False, so true becomes 1 through the t
                            // check and false becomes 0 through the f check; the x and empty
                            // checks never match it.
                            if (Convert.ToString(val).ToLower() == "x")
                                val = 1;
                            if ("v,s,t".Contains(Convert.ToString(val).Left(1).ToLower()))
                                val = 1;
                            if (string.IsNullOrEmpty(Convert.ToString(val).Trim(' ')))
                                val = 0;
                            if ("f,n".Contains(Convert.ToString(val).Left(1).ToLower()))
                                val = 0;
                        }

                        break;
                    }
                case "Date":
                    {
                        // Only an empty string, a double, an int or a bool is cleared to null;
                        // non-empty text and DateTime values pass through unconverted.
                        if ((val.GetType() == typeof(string)))
                        {
                            if (Convert.ToString(val) == "")
                                val = null;
                        }
                        else if ((val.GetType() == typeof(double)))
                        {
                            val = null;
                        }
                        else if ((val.GetType() == typeof(int)))
                        {
                            val = null;
                        }
                        else if ((val.GetType() == typeof(bool)))
                        {
                            val = null;
                        }

                        break;
                    }
                case "Int32":
                    {
                        if ((val.GetType() == typeof(string)))
                        {
                            // An empty string becomes 0; non-empty text stays a string.
                            if (string.IsNullOrEmpty(Convert.ToString(val)))
                                val = 0;
                        }
                        else if ((val.GetType() == typeof(double)))
                        {
                            // Convert.ToInt32 rounds to the nearest integer, with ties going to
                            // the even number, so 2.5 gives 2 and 3.5 gives 4.
                            val = Convert.ToInt32(val);
                        }

                        break;
                    }
                case "Nullable`1":
                    {
                        // With no forced type, only an empty string changes, and it becomes null;
                        // other strings and non-string values pass through.
                        if (tipoforzado is null)
                        {
                            if ((val.GetType() == typeof(string)))
                            {
                                if (Convert.ToString(val) == "")
                                    val = null;
                                else
                                    val = val;
                            }
                        }
                        else
                        {
                            // With a forced type, TieneValor false replaces val with that type's
                            // zero value (0, 0m or an empty string), whatever val held. Any other
                            // forced type name leaves val unchanged.
                            switch (tipoforzado ?? "")
                            {
                                case "Entero":
                                    {
                                        if (!TieneValor)
                                            val = 0;
                                        else
                                            val = val;
                                        break;
                                    }

                                case "Decimal":
                                    {
                                        if (!TieneValor)
                                            val = 0m;
                                        else
                                            val = val;
                                        break;
                                    }

                                case "String":
                                    {
                                        if (!TieneValor)
                                            val = "";
                                        else
                                            val = val;
                                        break;
                                    }
                            }
                        }

                        break;
                    }
                case "String":
                    {
                        // Only doubles are turned into text, through Convert.ToString with the
                        // current culture, so 12.5 may come out as 12,5; ints and other types are
                        // returned as they are.
                        if ((val.GetType() == typeof(double)))
                        {
                            if (val == null)
                                val = null;
                            else
                                val = Convert.ToString(val);
                        }

                        break;
                    }
            }

            return val;
        }
    }
}
