// Stand-in for namespaces of outside plug-ins (Prime31, Flurry, protobuf generics, tk2d) that
// the game imports but whose types it does not use here: one placeholder type each, since C#
// only knows a namespace that holds a type.
namespace P31 { internal class Placeholder { } }
namespace P31RestKit { internal class Placeholder { } }
namespace Prime31 { internal class Placeholder { } }
namespace pbGeneric { internal class Placeholder { } }
namespace Proto { internal class Placeholder { } }
namespace FlurryPlugin { internal class Placeholder { } }
namespace tk2dRuntime.TileMap { internal class Placeholder { } }
