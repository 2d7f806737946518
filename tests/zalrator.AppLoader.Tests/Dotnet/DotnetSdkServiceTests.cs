/*
 * Checks DotnetSdkService's list of installed SDKs and its test for an SDK newer than a given
 * version. It runs once against the real dotnet and once against one given line of SDK-list
 * output. The "Dotnet" collection keeps it from running in parallel with the other dotnet tests.
 */
using System;
using Xunit;
using zalrator.AppLoader.Services;

namespace zalrator.AppLoader.Tests.Dotnet
{
    [Collection("Dotnet")]
    public class DotnetSdkServiceTests
    {
        [Fact]
        public void SdkList_ParsesTheRealDotnetAndAnswersThe80Check()
        {
            var service = new DotnetSdkService();

            var versions = service.GetDotnetSdkVersions();

            Assert.NotEmpty(versions);
            Assert.All(versions, v => Assert.EndsWith("sdk", v.Path));
            Assert.True(service.HasDotnetSdkVersionGreater(new Version(8, 0)));
            // A bound of 1000.0 is above any listed SDK, so the answer is false.
            Assert.False(service.HasDotnetSdkVersionGreater(new Version(1000, 0), versions));
        }

        [Fact]
        public void SdkList_KeepsAPrereleaseVersion()
        {
            var service = new DotnetSdkService();

            var versions = service.GetDotnetSdkVersions("9.0.100-preview.7.24407.12 [/usr/share/dotnet/sdk]\r\n");

            var version = Assert.Single(versions);
            Assert.Equal("9.0.100-preview.7.24407.12", version.VersionName);
            // The prerelease suffix stays in VersionName, while Version keeps only 9.0.100, which
            // still counts as greater than 8.0.
            Assert.Equal(new Version(9, 0, 100), version.Version);
            Assert.True(service.HasDotnetSdkVersionGreater(new Version(8, 0), versions));
        }
    }
}
