/*
 * Checks component lookup by id and by bind name, and that Apply without the write lock throws
 * NETCFG_E_NO_WRITE_LOCK.
 */
using System;
using System.Runtime.InteropServices;
using PAlpha;
using Xunit;

namespace PAlpha.Tests;

public class NetCfgTests
{
    [Fact]
    public void FindsComponentsAndRefusesToApplyWithoutTheLock()
    {
        using (NetCfgHelper netCfg = new NetCfgHelper())
        {
            Assert.Equal("ms_tcpip", netCfg.FindComponent("ms_tcpip").Id);
            // An unknown id gives null, whereas an unknown bind name throws.
            Assert.Null(netCfg.FindComponent("no_such_component"));
            Assert.Throws<Exception>(() => netCfg.ComponentByBindName("no_such_adaptor"));

            netCfg.Initialize();
            COMException refused = Assert.Throws<COMException>(() => netCfg.Apply());
            Assert.Equal(unchecked((int)NetHResult.NETCFG_E_NO_WRITE_LOCK), refused.ErrorCode);
        }
        using (NetCfg netCfg = new NetCfg(true))
            Assert.False(netCfg.Apply());
    }
}
