/*
 * Shared base for writers that push one kind of changed Edison object into RALTAVEX. Each public
 * change method wraps a subclass operation in the same way. On true it logs an info line naming
 * the object's kind and returns true, and on false it returns false without logging. On a
 * validation or warning exception it logs the message, records it on the job result and returns
 * false. Any other exception propagates to the caller.
 */
using Edison.Model;
using log4net;

namespace OBVATOR.DraraRex

{
    public abstract class DifferenceWriterBase<T> : IDifferenceWriter<T>
    {
        protected readonly ILog _log;

        protected DifferenceWriterBase(ILog log)
        {
            _log = log;
        }

        /// <summary>
        /// A caught exception still yields false rather than propagating. Its message is both
        /// logged and added to jobResult, as an error for EdisonModelValidationException and as a
        /// warning for WarnException.
        /// </summary>
        public virtual bool New(T newValue, IJobResult jobResult)
        {
            try
            {
                if (AddObjectToRALTAVEX(newValue))
                {
                    LogNew(newValue);
                    return true;
                }
                return false;
            }
            catch (EdisonModelValidationException e)
            {
                _log.Error(e.Message);
                jobResult.Error(e.Message);
            }
            catch (WarnException e)
            {
                _log.Warn(e.Message);
                jobResult.Warning(e.Message);
            }
            return false;
        }

        protected abstract bool AddObjectToRALTAVEX(T newValue);

        /// <summary>
        /// Only newValue reaches UpdateObjectInRALTAVEX and the log; oldValue is part of the
        /// signature but is not read here.
        /// </summary>
        public virtual bool Updated(T oldValue, T newValue, IJobResult jobResult)
        {
            try
            {
                if (UpdateObjectInRALTAVEX(newValue))
                {
                    LogUpdate(newValue);
                    return true;
                }
                return false;
            }
            catch (EdisonModelValidationException e)
            {
                _log.Error(e.Message);
                jobResult.Error(e.Message);
            }
            catch (WarnException e)
            {
                _log.Warn(e.Message);
                jobResult.Warning(e.Message);
            }
            return false;
        }

        protected abstract bool UpdateObjectInRALTAVEX(T newValue);

        /// <summary>
        /// Removal works from the old value, the only one it receives.
        /// </summary>
        public virtual bool Removed(T oldValue, IJobResult jobResult)
        {
            try
            {
                if (RemoveObjectFromRALTAVEX(oldValue))
                {
                    LogRemoved(oldValue);
                    return true;
                }
                return false;
            }
            catch (EdisonModelValidationException e)
            {
                _log.Error(e.Message);
                jobResult.Error(e.Message);
            }
            catch (WarnException e)
            {
                _log.Warn(e.Message);
                jobResult.Warning(e.Message);
            }
            return false;
        }

        protected abstract bool RemoveObjectFromRALTAVEX(T oldValue);

        /// <summary>
        /// No-op by default; subclasses may override it.
        /// </summary>
        public virtual void WriteStaticValues()
        {
        }

        protected virtual void LogNew(T newValue)
        {
            _log.InfoFormat("Överför {0} {1}", TypeName(newValue), newValue);
        }

        protected virtual void LogUpdate(T updatedValue)
        {
            _log.InfoFormat("Uppdaterar {0} {1}", TypeName(updatedValue), updatedValue);
        }

        protected virtual void LogRemoved(T removedValue)
        {
            _log.InfoFormat("Tar bort {0} {1}", TypeName(removedValue), removedValue);
        }

        /// <summary>
        /// Picks a label by testing the value against the eight model types in a fixed order, so an
        /// object implementing several of them gets the first match. For example, one that is both
        /// IAccount and ISupplier gets the account label. Any other type falls back to its runtime
        /// class name.
        /// </summary>
        private string TypeName(T value)
        {
            string type;
            if (value is IAccount)
            {
                type = "konto";
            }
            else if (value is ISupplier)
            {
                type = "leverantör";
            }
            else if (value is ICostPool)
            {
                type = "kostnadsställe";
            }
            else if (value is Currency)
            {
                type = "valuta";
            }
            else if (value is IInvoice)
            {
                type = "faktura";
            }
            else if (value is Period)
            {
                type = "period";
            }
            else if (value is Project)
            {
                type = "projekt";
            }
            else if (value is VatInformation)
            {
                type = "momstyp";
            }
            else
            {
                type = value.GetType().Name;
            }
            return type;
        }

        /// <summary>
        /// Always false here, which tells callers this is a real writer; NullDifferenceWriter
        /// returns true.
        /// </summary>
        public bool IsNullWriter()
        {
            return false;
        }
    }
}
