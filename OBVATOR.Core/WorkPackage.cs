/*
 * Compares one register type T of a company between its snapshot copy and its current data, and
 * reports the differences. Work first returns early when stopped or when the writer is a null
 * writer, then when the timestamps match, then when the digests match. Otherwise it runs a
 * MergeJoin, which calls the difference writer's New, Removed and Updated and counts accepted
 * changes in the IJobResult. When update is set, the current data is then copied into the
 * snapshot. Force makes the snapshot look empty, with timestamp -1, an empty digest and no
 * objects, so every current object is reported as new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Edison.Model;
using Edison.Repositories.Potens;
using OBVATOR.Model;
using log4net;

namespace OBVATOR.Core
{
    /// <summary>
    /// Both sequences must be sorted ascending by CompareTo, because the join always advances the
    /// smaller side. Example: snapshot [1,3,4] and current [1,2,4]. 1=1 is checked for an update;
    /// 3&gt;2 makes 2 New; 3&lt;4 makes 3 Removed; 4=4 is checked for an update.
    /// </summary>
    public class MergeJoin<T> where T : IComparable<T>
    {
        private IEnumerator<T> _left;
        private IEnumerator<T> _right;
        private bool _inLeft;
        private bool _inRight;

        /// <summary>
        /// Never cleared, so an instance that has been stopped skips any later Join. Work creates a
        /// new instance for each run.
        /// </summary>
        private bool _stop;

        private void Init(IEnumerable<T> snapshot, IEnumerable<T> current)
        {
            _left = snapshot.GetEnumerator();
            _right = current.GetEnumerator();
        }

        /// <summary>
        /// CompareTo equal to 0 means the same key, and the Equals check in Join then decides
        /// whether the content changed.
        /// </summary>
        private bool AreEqual { get { return Left.CompareTo(Right) == 0; } }

        private bool LeftIsGreater { get { return Left.CompareTo(Right) > 0; } }

        private bool RightIsGreater { get { return Left.CompareTo(Right) < 0; } }

        public void Stop()
        {
            _stop = true;
        }

        public void Join(IEnumerable<T> snapshot, IEnumerable<T> current, IDifferenceWriter<T> differenceWriter, IJobResult jobResult, ModelType modelType)
        {
            Init(snapshot, current);

            // Primes both enumerators. An empty sequence leaves its flag false at once, so the
            // other side is reported in full.
            MoveLeft();
            MoveRight();

            while (!_stop && (!EndOfRight || !EndOfLeft))
            {
                if (EndOfLeft)
                {
                    // The result is counted only when the writer reports that it handled the
                    // change.
                    if (differenceWriter.New(Right, jobResult))
                        jobResult.Add(modelType);
                    MoveRight();
                }
                else if (EndOfRight)
                {
                    if (differenceWriter.Removed(Left, jobResult))
                        jobResult.Remove(modelType);
                    MoveLeft();
                }
                else if (LeftIsGreater)
                {
                    if (differenceWriter.New(Right, jobResult))
                        jobResult.Add(modelType);
                    MoveRight();
                }
                else if (AreEqual)
                {
                    if (!Left.Equals(Right))
                        if (differenceWriter.Updated(Left, Right, jobResult))
                            jobResult.Update(modelType);

                    MoveLeft();
                    MoveRight();
                }
                else if (RightIsGreater)
                {
                    if (differenceWriter.Removed(Left, jobResult))
                        jobResult.Remove(modelType);
                    MoveLeft();
                }
            }

            // Runs even after a stop, once the loop exits.
            differenceWriter.WriteStaticValues();
        }

        private bool EndOfRight { get { return _inRight == false; } }
        private bool EndOfLeft { get { return _inLeft == false; } }

        private T Right { get { return _right.Current; } }
        private T Left { get { return _left.Current; } }

        private void MoveRight()
        {
            _inRight = _right.MoveNext();
        }

        private void MoveLeft()
        {
            _inLeft = _left.MoveNext();
        }
    }

    /// <summary>
    /// Default listener, so WorkPackage can call Step before SetStepListener without null checks.
    /// </summary>
    public class NullListener : IStepListener
    {
        public void Step(Company company, string message)
        {
        }

        public void Step(Company company)
        {
        }
    }

    public class WorkPackage<T> : IWorkPackage, IStepAble where T : IComparable<T>, IAmMatchable
    {
        private readonly SnapshotCompany _snapshotCompany;
        private readonly Company _currentCompany;
        /// <summary>
        /// Supplies the difference writer for T, chosen by the update flag, and for accounts the
        /// repository the Palette version is read from.
        /// </summary>
        private readonly IFHSFactory _raltavexFactory;
        private readonly IRepository<T> _repository;
        private bool _force;
        private readonly ILog _log;
        private readonly IDifferenceWriter<T> _differenceWriter;
        private MergeJoin<T> _join;
        private bool _stop;
        private IStepListener _stepListener = new NullListener();
        private bool _update;

        public WorkPackage(SnapshotCompany snapshotCompany, Company currentCompany, IFHSFactory raltavexFactory, IRepository<T> repository, bool force, ILog log, bool update)
        {
            _snapshotCompany = snapshotCompany;
            _currentCompany = currentCompany;
            _raltavexFactory = raltavexFactory;
            _differenceWriter = raltavexFactory.GetDifferenceWriter<T>(update);
            _repository = repository;
            _force = force;
            _log = log;
            _update = update;
        }

        public IDifferenceWriter<T> DifferenceWriter { get { return _differenceWriter; } }

        /// <summary>
        /// Timestamps are compared first, then digests, so the full fetch-and-join only runs when
        /// both checks fail to show equality.
        /// </summary>
        public void Work(IJobResult result)
        {
            if (_stop) return;
            // A null writer means this register is not synchronized, so nothing is logged or
            // stepped.
            if (DifferenceWriter.IsNullWriter()) return;

            _log.InfoFormat("Synkroniserar {0}", _registerName());

            if (typeof(T) == typeof(IAccount)) _log.InfoFormat("Aktuell Palette-version: {0}", _raltavexFactory.GetRALTAVEXRepository(false).GetPaletteVersion());

            _stepListener.Step(_currentCompany, string.Format("Synkroniserar {0}", _registerName()));

            int snapshotTimestamp = _snapshotObjectsTimestamp;
            int currentTimestamp = _currentObjectsTimestamp;
            // -1 means no usable timestamp. Force gives the snapshot -1, and a current value of -1
            // always skips this shortcut. For example, 42 and 42 returns here, while 41 and 42
            // goes on to the digests.
            if (currentTimestamp != -1 && snapshotTimestamp == currentTimestamp)
            {
                _stepListener.Step(_currentCompany, string.Format("Timestamp matchade för {0} (inga förändringar)", _registerName()));
                _log.DebugFormat("Timestamp matchade för {0} (inga förändringar)", _registerName());
                return;
            }

            string snapshotDigest;
            string currentDigest;
            // Force skips reading digests entirely.
            if (_force)
            {
                snapshotDigest = "";
                currentDigest = "";
            }
            else
            {
                snapshotDigest = _repository.GetDigest(_snapshotCompany, true);
                currentDigest = _repository.GetDigest(_currentCompany, false);
            }

            // An empty snapshot digest, which force always gives, means it cannot be compared, so
            // the full diff runs. Otherwise a digest mismatch runs the diff against the snapshot.
            if (snapshotDigest != "")
            {
                if (snapshotDigest == currentDigest)
                {
                    _stepListener.Step(_currentCompany, string.Format("Digest matchade för {0} (inga förändringar)", _registerName()));
                    _log.DebugFormat("Digest matchade för {0} (inga förändringar)", _registerName());
                    return;
                }
            }

            _stepListener.Step(_currentCompany, string.Format("Synkroniserar {0} - Förändringar detekteras.", _registerName()));

            // A new join for each run, kept in a field so Stop can interrupt it.
            _join = new MergeJoin<T>();
            // The ModelType mapping is evaluated here, so an unmapped T only throws once a diff
            // actually has to run.
            _join.Join(_snapshotObjects, _currentObjects, DifferenceWriter, result, _modelTypeFromType());

            _stepListener.Step(_currentCompany, string.Format("Synkroniserar {0} - Uppdaterar snapshot.", _registerName()));
            // Only copy into the snapshot table if the update flag is set.
            if (_update)
            {
                // Runs after the join, so the join always compares against the snapshot as it was
                // before this run.
                _repository.SyncronizeTable(_currentCompany, _snapshotCompany);
            }
            _stepListener.Step(_currentCompany, string.Format("Synkroniserar {0} - Klar.", _registerName()));

            System.Threading.Thread.Sleep(5);

            _log.DebugFormat(result.ToShortString(_modelTypeFromType()));

            System.Threading.Thread.Sleep(5);
        }

        public void Stop()
        {
            _stop = true;
            if (_join != null) _join.Stop();
        }

        /// <summary>
        /// Matches the four Step calls on the full path. A timestamp or digest match reports only
        /// two.
        /// </summary>
        public int NumberOfSteps { get { return 4; } }

        public void SetStepListener(IStepListener stepListener)
        {
            _stepListener = stepListener;
        }

        /// <summary>
        /// With force, an empty list with timestamp -1 stands in for the snapshot, so the join
        /// reports every current object as New.
        /// </summary>
        private ITimestampAndEnumerable<T> _snapshotObjects
        {
            get 
            { 
                if(_force)
                    return new TimestampList<T>(new T[]{}, -1);
                return _repository.GetAll(_snapshotCompany); 
            }
        }

        private ITimestampAndEnumerable<T> _currentObjects
        {
            get { return _repository.GetAll(_currentCompany); }
        }

        private int _currentObjectsTimestamp
        {
            get { return _repository.GetTimestamp(_currentCompany); }
        }

        private int _snapshotObjectsTimestamp
        {
            get
            {
                if (_force) return -1;
                return _repository.GetTimestamp(_snapshotCompany);
            }
        }

        /// <summary>
        /// Gives the label used in log and step messages; a type not listed gets a fixed fallback
        /// label instead of an error.
        /// </summary>
        private string _registerName()
        {
            Type type = typeof(T);

            if(type == typeof(IAccount)) return "KONTO";
            if (type == typeof(ICostPool)) return "KST";
            if (type == typeof(Period)) return "Perioder";
            if (type == typeof(Currency)) return "VALUTA";
            if (type == typeof(ISupplier)) return "LEV";
            if (type == typeof(Project)) return "PROJEKT";
            if (type == typeof(VatInformation)) return "Momskoder";
            if (type == typeof(IInvoice)) return "LEVFAKT";
            return "okänd";
        }

        /// <summary>
        /// Unlike _registerName, an unknown type throws ArgumentException here.
        /// </summary>
        private ModelType _modelTypeFromType()
        {
            Type type = typeof(T);

            if(typeof(IAccount) == type) return ModelType.Account;
            if(typeof(ICostPool) == type) return ModelType.CostCenter;
            if(typeof(Currency) == type) return ModelType.Currency;
            if(typeof(Project) == type) return ModelType.Project;
            if (typeof(Period) == type) return ModelType.Period;
            if (typeof(VatInformation) == type) return ModelType.VatInformation;

            if(typeof(ISupplier) == type) return ModelType.Supplier;

            if(typeof(IInvoice) == type) return ModelType.Invoice;
            throw new ArgumentException("Känner inte till den typen av modellobjekt.");
        }
    }
}
