/*
 * Checks how the model's SecurityManager follows the level signed in on the meter. Each test
 * connects, signs in through MeterSession.SignIn, then reconnects with fresh: false so that
 * session is kept while the model reloads. The first test maps four security levels onto two user
 * levels. The second writes a security table and checks IsModuleLocked for the signed-in row.
 */
using System;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.Set;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>The meter model's SecurityManager from the signed-in security level and the meter's security table.</summary>
    public class SecurityManagerTests
    {
        [Theory]
        [InlineData(SecLevel.User, UserLevel.Distributor)]
        [InlineData(SecLevel.Distributor, UserLevel.Distributor)]
        [InlineData(SecLevel.Administrator, UserLevel.Administrator)]
        [InlineData(SecLevel.Supervisor, UserLevel.Administrator)]
        public void UserLevel_FollowsTheSignedInSecurityLevel(SecLevel level, UserLevel expected)
        {
            MeterSession.Connect();
            // SignIn picks its password by indexing with (int)level, so this relies on the
            // SecLevel values running 0 to 3.
            MeterSession.SignIn((int)level);

            // fresh: false skips the Disconnect, so the model loads under the level just signed
            // in.
            var meter = MeterSession.Connect(fresh: false);

            Assert.Equal(level, meter.SecurityLevel.Level);
            Assert.Equal(expected, meter.SecurityManager.UserLevel);
        }

        /// <summary>The table, written to the meter and read back, opens Calibration to administrators only and Units to all.</summary>
        [Theory]
        [InlineData(SecLevel.Distributor, true)]
        [InlineData(SecLevel.Administrator, false)]
        public void IsModuleLocked_ReadsTheSignedInLevelsRowOfTheMetersTable(SecLevel level, bool calibrationLocked)
        {
            var meter = MeterSession.Connect();
            foreach (SecLevel row in Enum.GetValues(typeof(SecLevel)))
            {
                // The comparison uses the enum's numeric order: Administrator and above get
                // Calibration, lower rows do not.
                meter.SecurityConfiguration.SecurityTable[Tuple.Create(row, SecurityModule.Calibration)] = row >= SecLevel.Administrator;
                meter.SecurityConfiguration.SecurityTable[Tuple.Create(row, SecurityModule.Units)] = true;
            }
            // The table is written before SignIn, because SignIn disconnects first.
            Assert.Equal(ResponseStatus.Success, MeterSession.Run(new SetSecuritySettingsOperation(meter.SecurityConfiguration.ToDTO())));
            MeterSession.SignIn((int)level);

            meter = MeterSession.Connect(fresh: false);

            Assert.Equal(calibrationLocked, meter.SecurityManager.IsModuleLocked(SecurityModule.Calibration));
            Assert.False(meter.SecurityManager.IsModuleLocked(SecurityModule.Units));
        }
    }
}
