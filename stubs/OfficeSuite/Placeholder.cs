namespace MSAppNS; internal static class Placeholder { }
