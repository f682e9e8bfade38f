using System;

namespace Kies
{
    /// <summary>
    /// The object a second start of Kies reaches the running one by (IPC channel AStoreServer).
    /// </summary>
    public class RemotingObj : MarshalByRefObject
    {
        public void NormalTermination()
        {
            throw new NotImplementedException();
        }

        public void SendAStoreEvent(string nation)
        {
            throw new NotImplementedException();
        }
    }
}
