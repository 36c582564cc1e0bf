// Namespaces that files import and use nothing from; a namespace exists only while it holds a type.
namespace Shared.Helpers { internal static class Placeholder { } }
namespace Utility.Banners { internal static class Placeholder { } }
