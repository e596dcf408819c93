namespace DJ_Trash_Beater
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
#if DEBUG
            bool AllowQuick = true;
#else
            bool AllowQuick = false;
#endif
            if (args.GetLength(0) > 0 && args[0] == "/safe") AllowQuick = true;
            using (Main game = new Main(AllowQuick))
            {
                game.Run();
            }
        }
    }
#endif
}
