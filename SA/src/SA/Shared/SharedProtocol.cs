/*
 * Hands MessagePackUtil.Init a fixed list of resolvers, with the generated resolver first,
 * followed by the builtin, attribute-based and primitive-object resolvers.
 */
namespace SA.Shared {
    using MessagePack;
    using SA.Shared.Protocol;

    public static class SharedProtocol {
        public static void Init() {
            MessagePackUtil.Init(new IFormatterResolver[] {
                global::MessagePack.Resolvers.GeneratedResolver.Instance,
                global::MessagePack.Resolvers.BuiltinResolver.Instance,
                global::MessagePack.Resolvers.AttributeFormatterResolver.Instance,
                global::MessagePack.Resolvers.PrimitiveObjectResolver.Instance
            });
        }
    }
}
