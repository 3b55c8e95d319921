/*
 * Resolves LicenseHelper from a CoreServices container and checks that it reports no licence data,
 * then starts LicenseServerStandIn on a free loopback port and points LicenseHelper.LICENSE_SERVER
 * at it. Registering with a key is expected to be refused and to leave the state empty.
 * RegisterFree then stores Free-mode licence data.
 */
using System.Net;
using System.Net.Sockets;
using ADFastReporter.Models;
using ADFastReporter.Utils;
using LicenseServer;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ADFastReporter.Tests;

/// <summary>
/// The licence state kept in the user settings, and registration against the licence server
/// stand-in (stubs/LicenseServer).
/// </summary>
public sealed class LicenseHelperTests : IDisposable
{
    private readonly CoreServices core = new();

    public void Dispose() => core.Dispose();

    [Fact]
    public void NoLicenseDataUntilFreeRegistrationAndNoKeyIsAccepted()
    {
        var license = core.Provider.GetRequiredService<LicenseHelper>();
        Assert.False(license.GetLicenseInfo().HaveLicenseData);

        // Binding to port 0 lets the system pick an unused port, and stopping the listener at once
        // leaves that port for the server to take.
        var freePort = new TcpListener(IPAddress.Loopback, 0);
        freePort.Start();
        int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
        freePort.Stop();
        LicenseServerStandIn.Start(port);
        Environment.SetEnvironmentVariable(LicenseHelper.LICENSE_SERVER, "http://127.0.0.1:" + port + "/");

        var result = license.RegisterLicense("ABCD-EFGH-IJKL-MNOP-QRST");
        Assert.False(result.Ok);
        Assert.Equal("refused", result.Message);
        Assert.False(license.GetLicenseInfo().HaveLicenseData);

        Assert.True(license.RegisterFree().Ok);
        var info = license.GetLicenseInfo();
        Assert.True(info.HaveLicenseData);
        Assert.Equal(LicenseInfo.LicenseMode.Free, info.Mode);
    }
}
