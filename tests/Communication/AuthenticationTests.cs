/*
 * Tests sign-in through Meter.Service.AuthenticateUser, whose result arrives in a callback. SignIn
 * passes that callback's status and parameters to Meter.Await, so each test gets them back as a
 * returned pair.
 */
using System.Collections.Generic;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Delegates;
using Xunit;

namespace Octave.Tests.Communication
{
    public class AuthenticationTests
    {
        private static (ResponseStatus Status, AuthenticateParameters Parameters) SignIn(params string[] roles) =>
            Meter.Await<(ResponseStatus, AuthenticateParameters)>(done =>
                Meter.Service.AuthenticateUser(new List<string>(roles), Meter.Connection, (type, status, parameters) => done((status, parameters))));

        [Fact]
        public void AuthenticateUser_TriesRolesUntilOneIsAccepted_AndReadsLevelAndVersion()
        {
            // Giving a refused role first and an accepted one second shows that the method goes on
            // past a refusal; the meter then reports security level 2 and major version 4.
            var (status, parameters) = SignIn("wrong", "admin2");

            Assert.Equal(ResponseStatus.Success, status);
            Assert.Equal(2, (int)parameters.SecurityLevel.SecLevel);
            Assert.Equal(4, (int)parameters.DeviceVersion.Major);
            Assert.False(parameters.IsSonata);
        }

        [Fact]
        public void AuthenticateUser_RefusesAWrongPassword()
        {
            var (status, _) = SignIn("wrong");

            Assert.NotEqual(ResponseStatus.Success, status);
        }
    }
}
