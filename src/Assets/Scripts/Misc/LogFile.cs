/*
 * Holds a stream writer and a filename, but every constructor and method body is empty, so calls
 * do nothing.
 */
using System.IO;

public class LogFile
{
    StreamWriter streamWriter;
    string m_strFilename;

    public LogFile()
    {
    }

    public LogFile(string strOwnLogFilename)
    {
    }

    public void Write(string prefix, string text)
    {
    }

    public void Note(string text)
    {
    }

    public void Error(string text)
    {
    }
}
