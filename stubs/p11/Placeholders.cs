// Stands in for the p11 library: these namespaces are imported by the program but nothing is used
// from them; a namespace exists only while it holds a type.
namespace p11.UI.Components.Security { public static class Placeholder { } }
namespace p11.UI.Filters { public static class Placeholder { } }
namespace p11.Serializer { public static class Placeholder { } }
namespace p11.HTTP { public static class Placeholder { } }
namespace p11.MdB { public static class Placeholder { } }
namespace p11.MdB.FilePicker.Options { public static class Placeholder { } }
namespace p11.Extensions { public static class Placeholder { } }
namespace p11.FileSystem { public static class Placeholder { } }
namespace p11.Strings { public static class Placeholder { } }
namespace p11.Enums { public static class Placeholder { } }
namespace p11.Authentication { public static class Placeholder { } }
namespace p11.MsSql.Controller { public static class Placeholder { } }
