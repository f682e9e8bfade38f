using System;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;

namespace Kies.Common.Util
{
    public class LiveUpdater : ILiveUpdater
    {
        private readonly IEnvironVar _environVar;

        public LiveUpdater(IEnvironVar environVar)
        {
            _environVar = environVar;
        }

        public bool CheckNewPluginVersion(IPluginInfo pluginInfo)
        {
            throw new NotImplementedException();
        }

        public void StartLiveUpdateService_Plugin(IPluginInfo pluginInfo)
        {
            throw new NotImplementedException();
        }

        public void StartLiveUpdateService_CheckNewPluginHost()
        {
            throw new NotImplementedException();
        }
    }
}
