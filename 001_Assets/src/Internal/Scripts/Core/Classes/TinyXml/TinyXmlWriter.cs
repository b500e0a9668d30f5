/*
 * Builds an XML-like string in memory, one element per line, and hands it out through Output or
 * writes it to a file. In file mode the constructor opens the stream, and nothing reaches the file
 * until Flush writes the whole string and closes the stream. Flush can compress the text and
 * always applies XmlTextCodec encoding, in the reverse order of what TinyXmlReader's constructor
 * undoes.
 */
using System.Linq;
using System.Text;
using System.IO;
using GameCore;


public class TinyXmlWriter
{
    private string m_outputString = string.Empty;
    private TextWriter m_outputFile;

    /// <summary>
    /// In buffer mode no stream is opened; the text stays in Output and Flush writes nothing.
    /// </summary>
    public TinyXmlWriter(string filename, bool BufferMode)
    {
        if(!BufferMode)
        {
            m_outputFile = new StreamWriter(filename);
        }
        m_outputString = string.Empty;
    }

    internal string Output
    {
        get
        {
            return this.m_outputString;
        }
    }

    #region member_class_methods

    internal void WriteOpenTag(string tag)
    {
        this.m_outputString = this.m_outputString + "<" + tag + ">\n";
    }

    internal void WriteCloseTag(string tag)
    {
        this.m_outputString = this.m_outputString + "</" + tag + ">\n";
    }

    internal void WriteFloatElement(string tag, float property)
    {
        // The float is boxed and formatted with the current culture by string.Concat.
        this.m_outputString = string.Concat(new object[]
		{
			this.m_outputString,
			"<",
			tag,
			">",
			property,
			"</",
			tag,
			">\n"
		});
    }

    internal void WriteIntElement(string tag, int property)
    {
        this.m_outputString = string.Concat(new object[]
		{
			this.m_outputString,
			"<",
			tag,
			">",
			property,
			"</",
			tag,
			">\n"
		});
    }

    internal void WriteStringElement(string tag, string property)
    {
        this.m_outputString = string.Concat(new object[]
		{
			this.m_outputString,
			"<",
			tag,
			">",
			property,
			"</",
			tag,
			">\n"
		});
    }

    internal void WriteBoolElement(string tag, bool property)
    {
        // Writes 1 or 0, which ReadBoolTag turns back into true or false.
        this.m_outputString = string.Concat(new object[]
		{
			this.m_outputString,
			"<",
			tag,
			">",
			(!property) ? 0 : 1,
			"</",
			tag,
			">\n"
		});
    }
	# endregion
    internal void Flush(bool compressed)
    {
        if (compressed)
        {
            // The compressed bytes are turned back into a string with UTF-8 so they can carry the
            // "[CPR]" marker that the reader checks and strips before decompressing.
            this.m_outputString = "[CPR]" + System.Text.Encoding.UTF8.GetString(TextCompressor.Compress(System.Text.Encoding.UTF8.GetBytes(this.m_outputString)));
        }
        // After this, Output returns the encoded text, not the plain elements.
        this.m_outputString = XmlTextCodec.Encode(this.m_outputString);
        // write to file
        if (this.m_outputFile != null)
        {
            this.m_outputFile.Write(m_outputString);
            // Closes the stream, so in file mode Flush is the last call on the writer.
            this.m_outputFile.Close();
        }
    }
}
