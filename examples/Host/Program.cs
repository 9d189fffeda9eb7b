using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
