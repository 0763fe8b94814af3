namespace ElementalGame
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (ElementalGame game = new ElementalGame())
            {
                game.Run();
            }
        }
    }
#endif
}
