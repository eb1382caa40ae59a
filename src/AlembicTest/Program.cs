namespace AlembicTest {
#if WINDOWS || XBOX
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            using (AlembicGame game = new AlembicGame())
            {
                game.Run();
            }
        }
    }
#endif
}
