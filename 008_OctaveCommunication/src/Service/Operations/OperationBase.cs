/*
 * Base for meter operations. A subclass's DoOperation drives a MeterCommAdapter, and after each
 * response it calls CheckForErrorAndUpdateStatus, which records that response's status and type.
 * The read-after-set flag is static, so one setting applies to every operation instance.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations
{
    public abstract class OperationBase
    {
        protected static bool m_readAfterSet = false;
        public static bool ReadAfterSet
        {
            get
            {
                return m_readAfterSet;
            }
            set
            {
                m_readAfterSet = value;
            }
        }

        public object ExtendedStatus { get; set; }

        public ResponseStatus OperationStatus { get; internal set; }

        public MeterCommandType OperationType { get; internal set; }

        abstract internal void DoOperation(MeterCommAdapter pOctaveCommAdapter);

        public virtual bool IsOperationSuccessful()
        {
            return OperationStatus == ResponseStatus.Success;
        }

        protected bool CheckForErrorAndUpdateStatus(MeterResponseBase pResponse)
        {
            OperationStatus = pResponse.ResponseStatus;
            OperationType = pResponse.ResponseType;
            // Returns true on any status other than Success, so a caller's "if (...) return" stops
            // at the first failed response.
            return OperationStatus != ResponseStatus.Success;

        }
    }

}
