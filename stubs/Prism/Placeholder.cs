namespace Prism; internal static class Placeholder { }
