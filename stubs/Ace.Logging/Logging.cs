// Stand-in for the framework's logger: writes each warning and error as one line.
using System.IO;

namespace Ace.Logging
{
    public interface ILogger
    {
        void Warn(string category, string message, object[] arguments);

        void Error(string category, string message, object[] arguments);
    }

    public class TextLogger : ILogger
    {
        private readonly TextWriter writer;

        public TextLogger(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Warn(string category, string message, object[] arguments)
        {
            Write("WARN", category, message, arguments);
        }

        public void Error(string category, string message, object[] arguments)
        {
            Write("ERROR", category, message, arguments);
        }

        private void Write(string level, string category, string message, object[] arguments)
        {
            writer.WriteLine(level + " " + category + " " + message + ": " + string.Join(", ", arguments));
        }
    }
}
