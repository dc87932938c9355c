// The start: placeholder until the garage scene builder lands.
public static class Program { public static void Main() { } }
