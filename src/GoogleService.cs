namespace TELRATO
{
    /// <summary>
    /// const strings are copied into calling assemblies at compile time, so changing one needs
    /// those callers rebuilt.
    /// </summary>
    public static class GoogleService
    {   
        public const string achievement_sample_achievement_1            = "ACHIEVEMENT_ID_1"; // 첫 번째 도전과제
        public const string achievement_sample_achievement_2            = "ACHIEVEMENT_ID_2"; // 두 번째 도전과제
        public const string achievement_sample_achievement_3            = "ACHIEVEMENT_ID_3"; // 세 번째 도전과제
        public const string achievement_sample_achievement_4            = "ACHIEVEMENT_ID_4"; // 네 번째 도전과제
        public const string achievement_sample_achievement_5            = "ACHIEVEMENT_ID_5"; // 다섯 번째 도전과제
    }
}
