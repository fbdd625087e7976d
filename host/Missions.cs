// Per-mission content of levels 3 to 6 (written by the missions helper; this is a placeholder until then).
public static class Missions { public static void Build(int level) { } }
