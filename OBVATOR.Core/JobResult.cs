/*
 * Records what a synchronization run did, so it can be logged or shown. Add, Update and Remove
 * count records per model type in a dictionary, where each type gets its entry on first use.
 * Separate lists collect damaged-invoice messages, errors and warnings, and a counter holds
 * invoices dated outside the active fiscal year. The Has and IsEmpty properties answer from these
 * collections. ToShortString gives a one-line verdict, and ToString builds a multi-line report
 * that follows the fixed type order in _order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Edison.Model;
using Edison.Repositories.Potens;

namespace OBVATOR.Core
{
    /// <summary>
    /// Ett JobResult-objekt används för att registrera vad som ändrats i en synkroniseringskörning. Det kan användas för logg,
    /// visa upp förändringar mm.
    /// </summary>
    public class JobResult : IJobResult
    {
        /// <summary>
        /// A key exists only after at least one Add, Update or Remove for that type, so a non-zero
        /// Count means some record was touched.
        /// </summary>
        private readonly Dictionary<ModelType, State> _result = new Dictionary<ModelType, State>();
        private readonly List<string> _damaged = new List<string>();
        private readonly List<string> _errors = new List<string>();
        private readonly List<string> _warnings = new List<string>();
        /// <summary>
        /// Only a count is kept for invoices dated outside the fiscal year, with no message text,
        /// so the report can give the number but no details.
        /// </summary>
        private int _futureInvoices;
        /// <summary>
        /// Sets the order of the per-type lines in ToString. A type that has counts but is not in
        /// this array is left out of the report. Every type listed here must also have a case in
        /// ModelNamn, or ToString throws.
        /// </summary>
        private ModelType[] _order = new ModelType[]
                {
                    ModelType.Account,
                    ModelType.FiscalYear,
                    ModelType.VatCode,
                    ModelType.CostCenter,
                    ModelType.Supplier,
                    ModelType.Currency,
                    ModelType.Project,
                    ModelType.Invoice,
                    ModelType.Payment,
                    ModelType.Customer
                };

        /// <summary>
        /// Meddelar att en post skapats.
        /// </summary>
        /// <param name="modelType"></param>
        public void Add(ModelType modelType)
        {
            // The entry must exist before the indexer is used, otherwise the dictionary throws
            // KeyNotFoundException for a type not yet seen.
            EnsureExists(modelType);
            _result[modelType].AddOne();
        }

        /// <summary>
        /// Meddelar att en post uppdaterats.
        /// </summary>
        /// <param name="modelType"></param>
        public void Update(ModelType modelType)
        {
            EnsureExists(modelType);
            _result[modelType].UpdateOne();
        }

        /// <summary>
        /// Meddelar att en post tagits bort.
        /// </summary>
        /// <param name="modelType"></param>
        public void Remove(ModelType modelType)
        {
            EnsureExists(modelType);
            _result[modelType].RemoveOne();
        }

        /// <summary>
        /// Meddelar att en skadad faktura upptäckts (för fakturor som importerats med Excelimporten).
        /// </summary>
        /// <param name="message"></param>
        public void Damaged(string message)
        {
            // The message may span several lines; ToString shows only the part before the first
            // Environment.NewLine.
            _damaged.Add(message);
        }

        /// <summary>
        /// Om resultatet innehåller förändringar.
        /// </summary>
        public bool HasChanges => _result.Count > 0 || HasDamagedInvoices || _futureInvoices > 0;

        /// <summary>
        /// Om resultatet innehåller skadade fakturor (för fakturor som importerats med Excelimporten).
        /// </summary>
        public bool HasDamagedInvoices => _damaged.Count > 0;

        /// <summary>
        /// Om resultatet innehåller fel.
        /// </summary>
        public bool HasErrors => _errors.Count > 0;

        /// <summary>
        /// Om resultatet innehåller varningar.
        /// </summary>
        public bool HasWarnings => _warnings.Count > 0;
        

        /// <summary>
        /// Om resultatet är tomt.
        /// </summary>
        public bool IsEmpty
        {
            // Warnings and errors count here even though HasChanges ignores them. A run with one
            // warning and nothing else is therefore not empty.
            get
            {
                if (HasChanges) return false;
                if (HasWarnings) return false;
                if (HasErrors) return false;
                if (HasDamagedInvoices) return false;
                return true;
            }
        }

        /// <summary>
        /// Registrerar att en faktura har ett fakturadatum som ligger utanför det gällande räkenskapsåret.
        /// </summary>
        public void AddFutureInvoice()
        {
            _futureInvoices++;
        }

        /// <summary>
        /// Registrerar att ett fel inträffat.
        /// </summary>
        /// <param name="message"></param>
        public void Error(string message)
        {
            _errors.Add(message);
        }

        /// <summary>
        /// Registrerar att en varning inträffat.
        /// </summary>
        /// <param name="message"></param>
        public void Warning(string message)
        {
            _warnings.Add(message);
        }

        /// <summary>
        /// Returnerar en kortfattad sammanfattning av resultatet för synkroniseringen. Innehåller inga detaljer om vad som hänt, utan
        /// endast om antalet ändringar i aggregerat format.
        /// </summary>
        /// <returns></returns>
        public string ToShortString()
        {
            // Warnings are not checked here. A run with only warnings returns "Inga förändringar."
            // even though IsEmpty is false for it.
            if (_result.Count == 0 && _damaged.Count == 0 && _errors.Count == 0 && _futureInvoices == 0)
            {
                return "Inga förändringar.";
            }
            // Damaged invoices and invoices outside the fiscal year are reported as errors in this
            // summary, alongside real error messages.
            if (_damaged.Count > 0 || _futureInvoices > 0 || _errors.Count > 0)
            {
                if (_warnings.Count != 0)
                {
                    return "Synkronisering genomförd med fel och varningar";
                }
                return "Synkronisering genomförd med fel.";
            }
            if (_warnings.Count != 0)
            {
                return "Synkronisering genomförd med varningar";
            }
            return "Synkronisering genomförd utan fel.";
        }

        /// <summary>
        /// Returnerar en kortfattad sammanfattning av resultatet rörande en viss ModelType för synkroniseringen. Innehåller inga detaljer 
        /// om vad som hänt, utan endast om antalet ändringar i aggregerat format.
        /// </summary>
        public string ToShortString(ModelType modelType)
        {
            // A type that was never touched gives a fixed text. A touched type always prints all
            // three counters, zeros included, e.g. "Nya poster: 2, Uppdaterade: 0, Borttagna: 0".
            if (!_result.ContainsKey(modelType))
            {
                return "Inga ändringar.";
            }

            State state = _result[modelType];

            return string.Format("Nya poster: {0}, Uppdaterade: {1}, Borttagna: {2}", state.Add, state.Update, state.Remove);

        }

        /// <summary>
        /// Returnerar en sammanställd rapport över resultatet.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();

            if (IsEmpty)
            {
                return "Inga ändringar.";
            }

            bool anyContent = false;

            // Walks _order instead of the dictionary, so the report order stays stable whatever
            // order the changes were registered in.
            foreach (var type in _order)
            {
                if (_result.ContainsKey(type))
                {
                    var state = _result[type];

                    // ModelNamn picks the singular only when the count is exactly 1. For example,
                    // Add = 1 on Account gives "konto" and Add = 3 gives "konton".
                    result.AppendLineIfValueNonZero("Överfört {0} {1}.", state.Add, ModelNamn(type, state.Add));
                    result.AppendLineIfValueNonZero("Uppdaterat {0} {1}. ", state.Update, ModelNamn(type, state.Update));
                    result.AppendLineIfValueNonZero("Tagit bort {0} {1}. ", state.Remove, ModelNamn(type, state.Remove));
                    anyContent = true;
                }
            }

            // Adds a blank line between the per-type block and the message sections, but only when
            // at least one type was printed.
            if (anyContent)
            {
                result.AppendLine();
            }

            if (_errors.Count > 0)
            {
                result.AppendFormatLine("{0} fel inträffade:", _errors.Count);
                // Up to 15 messages are listed, each cut to its first line by splitting on
                // Environment.NewLine. A message without a line break is kept whole. With 16 or
                // more, only the count and a pointer to the log are written.
                if (_errors.Count <= 15)
                {
                    _errors.Each(item => result.AppendLine(item.Split(new[] {Environment.NewLine}, StringSplitOptions.None)[0]));
                }
                else
                {
                    result.AppendLine("Se loggen för detaljerad information.");
                }
                result.AppendLine();
            }

            if (_warnings.Count > 0)
            {
                // Only the heading changes with the count; "1 varning" and "3 varningar" choose
                // the singular or plural noun.
                if (_warnings.Count == 1)
                {
                    result.AppendFormatLine("1 varning inträffade:");
                }
                else
                {
                    result.AppendFormatLine("{0} varningar inträffade:", _warnings.Count);
                }
                if (_warnings.Count <= 15)
                {
                    _warnings.Each(item => result.AppendLine(item.Split(new[] { Environment.NewLine }, StringSplitOptions.None)[0]));
                }
                else
                {
                    result.AppendLine("Se loggen för detaljerad information.");
                }
                result.AppendLine();
            }

            // Damaged invoices follow the same 15-item limit and first-line trimming as errors and
            // warnings.
            if (_damaged.Count > 0)
            {
                if (_damaged.Count == 1)
                {
                    result.AppendFormatLine("{0} faktura kunde inte överföras pga fel.", _damaged.Count);
                }
                else
                {
                    result.AppendFormatLine("{0} fakturor kunde inte överföras pga fel.", _damaged.Count);
                }

                if (_damaged.Count <= 15)
                {
                    _damaged.Each(item => result.AppendLine(item.Split(new[] { Environment.NewLine }, StringSplitOptions.None)[0]));
                }
                else
                {
                    result.AppendLine("Se loggen för detaljerad information.");
                }
                result.AppendLine();
            }

            // Only the count is reported, split over two lines, because no per-invoice text is
            // stored.
            if (_futureInvoices > 0)
            {
                if (_futureInvoices == 1)
                {
                    result.AppendFormatLine("{0} faktura har fakturadatum utanför", _futureInvoices);
                    result.AppendLine("det räkenskapsår som är aktivt i Edison.");
                }
                else
                {
                    result.AppendFormatLine("{0} fakturor har fakturadatum utanför", _futureInvoices);
                    result.AppendLine("det räkenskapsår som är aktivt i Edison.");
                }
                result.AppendLine();
            }

            return result.ToString();
        }

        /// <summary>
        /// Maps a model type and a count to a Swedish noun. Project uses the same word for any
        /// count, and a count of 0 gets the plural. An unhandled type throws
        /// ArgumentOutOfRangeException, which would abort ToString.
        /// </summary>
        private static string ModelNamn(ModelType modelType, int number)
        {
            switch (modelType)
            {
                case ModelType.Account:
                    if (number == 1) return "konto";
                    return "konton";
                case ModelType.CostCenter:
                    if (number == 1) return "kostnadsställe";
                    return "kostnadsställen";
                case ModelType.Currency:
                    if (number == 1) return "valuta";
                    return "valutor";
                case ModelType.Project:
                    return "projekt";
                case ModelType.Supplier:
                    if (number == 1) return "leverantör";
                    return "leverantörer";
                case ModelType.Invoice:
                    if (number == 1) return "faktura";
                    return "fakturor";
                case ModelType.Payment:
                    if (number == 1) return "betalning";
                    return "betalningar";
                case ModelType.Customer:
                    if (number == 1) return "kund";
                    return "kunder";
                case ModelType.FiscalYear:
                    if (number == 1) return "period";
                    return "perioder";
                case ModelType.VatCode:
                    if (number == 1) return "momskonto";
                    return "momskonton";
                default:
                    throw new ArgumentOutOfRangeException("modelType");
            }
        }

        /// <summary>
        /// Creates the State entry on first use, so Add, Update and Remove never need to check for
        /// it themselves.
        /// </summary>
        private void EnsureExists(ModelType modelType)
        {
            if (!_result.ContainsKey(modelType))
            {
                _result.Add(modelType, new State());
            }
        }

        /// <summary>
        /// Sums Add, Update and Remove across the given types and skips types with no entry. For
        /// example, Account with 2 adds and 1 update plus an untouched Invoice gives 3.
        /// </summary>
        private int ChangesIn(params ModelType[] types)
        {
            int result = 0;
            foreach (var type in types)
            {
                if (_result.ContainsKey(type))
                {
                    result += _result[type].Changes;
                }
            }
            return result;
        }

        /// <summary>
        /// Holds three mutable counters per model type. ToShortString and ToString read the public
        /// fields directly.
        /// </summary>
        private class State
        {
            public int Add;
            public int Update;
            public int Remove;

            public void AddOne()
            {
                Add++;
            }

            public void UpdateOne()
            {
                Update++;
            }

            public void RemoveOne()
            {
                Remove++;
            }

            /// <summary>
            /// The total number of operations on the type, with each add, update and removal
            /// counting once.
            /// </summary>
            public int Changes => Add + Update + Remove;
        }

    }
}
