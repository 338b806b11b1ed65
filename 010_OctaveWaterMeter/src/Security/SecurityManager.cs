using System;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;

namespace Octave.WaterMeter.Security
{
    public sealed class SecurityManager
    {
        private readonly IWaterMeter m_waterMeter;

        internal SecurityManager(IWaterMeter pWaterMeter)
        {
            m_waterMeter = pWaterMeter; 
        }

        public UserLevel UserLevel
        {
            // The User and Distributor security levels both map to Distributor, so only the two
            // upper levels grant Administrator rights.
            get { return m_waterMeter.SecurityLevel.Level == SecLevel.Distributor || m_waterMeter.SecurityLevel.Level == SecLevel.User ? UserLevel.Distributor : UserLevel.Administrator; }
        }

        public bool IsModuleLocked(SecurityModule pSecurityModule)
        {
            var key = new Tuple<SecLevel, SecurityModule>(m_waterMeter.SecurityLevel.Level, pSecurityModule);
            // The table must hold an entry for every level and module pair. A missing pair makes
            // the dictionary indexer throw instead of returning locked.
            return !m_waterMeter.SecurityConfiguration.SecurityTable[key];
        }
    }
}
