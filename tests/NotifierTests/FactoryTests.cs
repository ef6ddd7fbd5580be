/*
 * Checks that Factory creates a new product on each Create of a registered key, gives null for
 * unknown keys and throws on a second Register of a key.
 */
using System;
using SiENotifier;
using Xunit;

public class FactoryTests
{
    [Fact]
    public void CreatesANewProductPerKeyAndNullForUnknownKeys()
    {
        var factory = new Factory<string, BaloonMessageBase>();
        Assert.Null(factory.Create("sie_trial"));
        var before = factory;

        factory.Register<BMTrialExpire>("sie_trial");
        factory.Register<BMConnected>("sie_device_changed");
        var after = factory;

        Assert.IsType<BMTrialExpire>(factory.Create("sie_trial"));
        Assert.NotSame(factory.Create("sie_trial"), factory.Create("sie_trial"));
        Assert.Null(factory.Create("mode_panic"));
        Assert.Throws<ArgumentException>(() => factory.Register<BMPanicMode>("sie_trial"));

        // The test expects before, taken ahead of any Register, to know no key.
        Assert.Null(before.Create("sie_trial"));
        after.Register<BMPanicMode>("mode_panic");
        Assert.IsType<BMPanicMode>(factory.Create("mode_panic"));
    }
}
