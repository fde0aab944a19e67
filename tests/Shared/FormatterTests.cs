using MessagePack;
using MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using MessagePack.Resolvers;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using Xunit;

namespace Tests.Shared
{
    public class FormatterTests
    {
        [Fact]
        public void IdQntActionParamsRoundTripsAndKeepsBothKeys()
        {
            var formatter = new IdQntActionParamsFormatter();
            byte[] bytes = new byte[16];
            int written = formatter.Serialize(ref bytes, 0, new IdQntActionParams { TargetId = "x", Quantity = 200 }, StandardResolver.Instance);
            Assert.Equal(5, written);

            var back = formatter.Deserialize(bytes, 0, StandardResolver.Instance, out int read);
            Assert.Equal(written, read);
            Assert.Equal("x", back.TargetId);
            Assert.Equal(200, back.Quantity);
        }

        [Fact]
        public void IdQntActionParamsReadsNilAsNull()
        {
            var formatter = new IdQntActionParamsFormatter();
            byte[] bytes = new byte[1];
            Assert.Equal(1, formatter.Serialize(ref bytes, 0, null, StandardResolver.Instance));
            Assert.Null(formatter.Deserialize(bytes, 0, StandardResolver.Instance, out int read));
            Assert.Equal(1, read);
        }
    }
}
