/*
 * Parses a small XML-like text one tag at a time for hand-written Load methods that ask for tags
 * in a fixed order. The constructor turns a file or a buffer into a single string and undoes
 * XmlTextCodec encoding and optional "[CPR]" compression, the reverse of the writer's Flush order.
 * Read advances a cursor to the next tag and records its name, whether it opens or closes, and the
 * trimmed text after an opening tag. The typed Read*Tag and Expect* methods check the tag name and
 * consume its closing tag. m_readNext keeps a mismatched tag so the next call checks it again
 * instead of skipping past it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GameCore;

public class TinyXmlReader
{
    private string m_inputXmlString = string.Empty;

    private int m_curPos = 0;

    internal bool IsOpenTag;

    private bool m_readNext = true;

    internal string CurrentTag = string.Empty;
    internal string CurrentValue = string.Empty;

    public TinyXmlReader(string inputString, bool BufferMode)
    {
        // In file mode the lines are joined without their line breaks, and buffer mode takes the
        // text as is. Both reach the same decoding below.
        m_inputXmlString = string.Empty;
        string temp = string.Empty;
        if(!BufferMode)
        {
            StreamReader reader = new StreamReader(inputString);
            string s = reader.ReadLine();
            while(s != null)
            {
                temp += s;
                s = reader.ReadLine();
            }

            reader.Close();
        }
        else
        {
            temp = inputString;
        }

        temp = XmlTextCodec.Decode(temp);

        // must uncompress if needed => "[CPR]"
        if(temp.StartsWith("[CPR]"))
        {
            temp = temp.Remove(0, 5);

            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(temp);
            bytes = TextCompressor.Decompress(bytes);
            temp = System.Text.Encoding.UTF8.GetString(bytes);
        }
            
        // Stays -1 once the text runs out, and the guard in Read keeps it from being passed back
        // to IndexOf, which would throw on a negative start index.
        m_inputXmlString = temp;
    }

    private int first(char c, int start)
    {
        int pos = start;
        while (pos < m_inputXmlString.Length)
        {
            if (m_inputXmlString[pos] == c)
            {
                return pos;
            }
            pos++;
        }

        return -1;
    }

    protected bool Read()
    {
        if (m_curPos > -1)
        {
            m_curPos = m_inputXmlString.IndexOf("<", m_curPos);
        }
        if (m_curPos == -1)
        {
            // no more data
            CurrentTag = string.Empty;
            return false;
        }
        else
        {
            // skip '<'
            ++ m_curPos;

            int posEndTag = first('>', m_curPos);
            // The name ends at the first space or '>', whichever comes first. Example: in "<Score
            // a>12</Score>" the space comes before '>', so CurrentTag is "Score".
            int posEndTagName = first(' ', m_curPos);

            if (posEndTagName == -1 || posEndTag < posEndTagName)
            {
                posEndTagName = posEndTag;
            }

            if (posEndTag == -1)
            {
                // no valid tag
                CurrentTag = string.Empty;

                return false;
            }

            CurrentTag = m_inputXmlString.Substring(m_curPos, posEndTagName - m_curPos);

            // The cursor stops on '>', so the value below starts at m_curPos + 1. For the example
            // this gives "12", trimmed. A closing tag leaves CurrentValue as it was.
            m_curPos = posEndTag;

            if (CurrentTag.StartsWith("/"))
            {
                IsOpenTag = false;
                // remove '/'
                CurrentTag = CurrentTag.Remove(0,1);
            }
            else
            {
                // must be an opening tag
                IsOpenTag = true;
            }

            // only opening tag may have buffer
            if (IsOpenTag)
            {
                // Find pos of next tag
                int posNextTag  = m_inputXmlString.IndexOf("<", m_curPos);
                // CurrentTag is already set here, so callers that ignore the result still see the
                // name.
                if (posNextTag == -1)
                {
                    //must have closing tag
                    return false;
                }

                // next pos of next '>'
                CurrentValue = m_inputXmlString.Substring(m_curPos + 1, posNextTag - m_curPos - 1);

                // trim spaces
                CurrentValue = CurrentValue.Trim();
            }

            return true;
        }

    }

    /// <summary>
    /// Reads exactly one tag. Returns false when that tag is the closing tag named endingTag or
    /// when nothing more can be read.
    /// </summary>
    protected bool ReadUntil(string endingTag)
    {
        bool moreToRead = Read();
        if (CurrentTag == endingTag)
        { 
            if (!IsOpenTag)
            { 
                moreToRead = false;
            }                               
        }

        return moreToRead;
    }

	internal bool ExpectOpenTag(string tag)
	{
		if (m_readNext)
		{
			this.Read();
		}
		if (CurrentTag.CompareTo(tag) == 0 && IsOpenTag)
		{
			m_readNext = true;
			return true;
		}
		DebugMgr.LogError("openning tag " + tag + " is missing");
		// Leaves the unmatched tag in place so a following Expect or Read*Tag call tests the same
		// tag, which lets a caller try another name.
		m_readNext = false;
		return false;
	}

	internal bool ExpectCloseTag(string tag)
	{
		// True when the next tag closes this one, and also when the input has ended.
		bool closed = !this.ReadUntil(tag);
		if (!closed)
		{
			DebugMgr.LogError("ending tag " + tag + " is missing");
		}
		return closed;
	}

	internal bool ReadStringTag(string tag, out string property)
	{
		if (m_readNext)
		{
			this.Read();
		}
		string tmp = string.Empty;
		if (CurrentTag.CompareTo(tag) == 0 && IsOpenTag)
		{
			m_readNext = true;
			tmp += this.CurrentValue;
		}
		else
		{
			DebugMgr.LogError("Tag " + tag + " does not match : found " + CurrentTag);
			m_readNext = false;
			property = string.Empty;
			return false;
		}
		property = tmp;
		// Consumes the closing tag; its result does not affect the return value.
		this.ReadUntil(tag);
		return true;
	}

	internal bool ReadIntTag(string tag, out int property)
	{
		if (m_readNext)
		{
			this.Read();
		}
		string tmp = string.Empty;
		if (CurrentTag.CompareTo(tag) == 0 && IsOpenTag)
		{
			m_readNext = true;
			tmp += this.CurrentValue;
		}
		else
		{
			DebugMgr.LogError("Tag " + tag + " does not match : found " + CurrentTag);
			m_readNext = false;
			property = 0;
			return false;
		}
		this.ReadUntil(tag);
		// On a parse failure TryParse sets property to 0 and returns false, after the closing tag
		// has already been consumed.
		return int.TryParse(tmp, out property);
	}

	internal bool ReadFloatTag(string tag, out float property)
	{
		if (m_readNext)
		{
			this.Read();
		}
		string tmp = string.Empty;
		if (CurrentTag.CompareTo(tag) == 0 && IsOpenTag)
		{
			m_readNext = true;
			tmp += this.CurrentValue;
		}
		else
		{
			DebugMgr.LogError("Tag " + tag + " does not match : found " + CurrentTag);
			m_readNext = false;
			property = 0f;
			return false;
		}
		this.ReadUntil(tag);
		// float.TryParse with no culture argument uses the current culture, as does the writer's
		// float formatting.
		return float.TryParse(tmp, out property);
	}

	internal bool ReadBoolTag(string tag, out bool property)
	{
		if (m_readNext)
		{
			this.Read();
		}
		string tmp = string.Empty;
		if (CurrentTag.CompareTo(tag) == 0 && IsOpenTag)
		{
			m_readNext = true;
			tmp += this.CurrentValue;
		}
		else
		{
			DebugMgr.LogError("Tag " + tag + " does not match : found " + CurrentTag);
			m_readNext = false;
			property = false;
			return false;
		}
		int i = 0;
		bool parsed = int.TryParse(tmp, out i);
		// Only 1 maps to true, matching the writer's 1/0. "2" parses and returns true with
		// property false, and text that is not a number returns false.
		property = (i == 1);
		this.ReadUntil(tag);
		return parsed;
	}
}
