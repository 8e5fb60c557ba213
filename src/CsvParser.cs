using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a token extracted by the tokenizer.
/// </summary>
public class Token
{
    #region Class Variables

    /// <summary>
    /// Gets the string represented by this token.
    /// </summary>
    public string Value { get; private set; }

    /// <summary>
    /// Gets the type of this token.
    /// </summary>
    public TokenType Type { get; private set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Construct a new token with specified values.
    /// </summary>
    /// <param name="type">The type of this token.</param>
    /// <param name="value">The string represented by this token.</param>
    public Token(TokenType type, string value)
    {
        Value = value;
        Type = type;
    }

    #endregion
}


/// <summary>
/// Reads tokens from a stream.
/// </summary>
public class StreamTokenizer : IEnumerable<Token>
{
    #region Class Variables

    /// <summary>
    /// The TextReader used to read data.
    /// </summary>
    private TextReader _reader = null;

    #endregion

    #region Consructors

    /// <summary>
    /// Constructs a new tokenizer from the given text stream.
    /// </summary>
    /// <param name="reader">The TextReader instance to use as a source.</param>
    public StreamTokenizer(TextReader reader)
    {
        _reader = reader;
    }

    #endregion

    #region IEnumerable<Token> Members


    /// <summary>
    ///  Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
    public IEnumerator<Token> GetEnumerator()
    {
        StringBuilder builder = new StringBuilder();
        string s;

        // Loop: read line-by-line
        while ((s = _reader.ReadLine()) != null)
        {
            string data = s;
            int index = 0;
            char current;

            // For each character in the line
            for (index = 0; index < data.Length; ++index)
            {
                current = data[index];

                // Quote detected
                if (current == '\x22')
                {
                    // Return string preceding quote
                    if (builder.Length > 0)
                    {
                        yield return new Token(TokenType.Value, builder.ToString());
                    }

                    // Clear string buffer
                    builder.Length = 0;

                    // Return encountered quote
                    yield return new Token(TokenType.Quote, current.ToString());
                }
                // Comma detected
                else if (current == '\x2c')
                {
                    // Return string built so far
                    if (builder.Length > 0)
                    {
                        yield return new Token(TokenType.Value, builder.ToString());
                    }

                    // Clear string buffer
                    builder.Length = 0;

                    // Return encountered comma
                    yield return new Token(TokenType.Comma, current.ToString());
                }
                // Just a regular character
                else
                {
                    // ...Add
                    builder.Append(current);
                }
            }

            // A line break ends the value before it, as a comma does; inside quotes it stays in the value
            if (_reader.Peek() != -1)
            {
                if (builder.Length > 0)
                {
                    yield return new Token(TokenType.Value, builder.ToString());
                }
                builder.Length = 0;
                yield return new Token(TokenType.Comma, "\n");
            }

        } // END: While

        // Return trailing value
        if (builder.Length > 0)
        {
            yield return new Token(TokenType.Value, builder.ToString());
        }

    } // END: GetEnumerator()


    #endregion
    #region IEnumerable Members

    System.Collections.IEnumerator
        System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion
}


/// <summary>
/// Provides a forward-only, read-only access to the comma-separated columns within a CSV data stream.
/// </summary>
public class CsvParser : IEnumerable<string>
{
    #region Class Variables

    /// <summary>
    /// The tokenizer instance to use as a source of tokens.
    /// </summary>
    private StreamTokenizer _tokenizer = null;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the CsvParser class for the specified data stream.
    /// </summary>
    /// <param name="data">The comma-separated data stream to read from.</param>
    public CsvParser(Stream data)
    {
        // Encapsulate the stream within a reader
        _tokenizer = new StreamTokenizer(new StreamReader(data));
    }

    /// <summary>
    /// Initializes a new instance of the CsvParser class for the specified data string.
    /// </summary>
    /// <param name="data">The comma-separated data string to read from.</param>
    public CsvParser(string data)
    {
        // Encapsulate the string past into a stream reader
        _tokenizer = new StreamTokenizer(new StringReader(data));
    }

    #endregion

    #region IEnumerable<Token> Members

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
    public IEnumerator<string> GetEnumerator()
    {
        bool inQuotes = false;
        bool closed = false;
        StringBuilder builder = new StringBuilder();

        // For each token returned from the stream
        foreach (Token token in _tokenizer)
        {
            // Toggle the quote state
            if ((token.Type == TokenType.Quote) == true)
            {
                // Toggle
                inQuotes = !inQuotes;
            }

            // Encountered a double quote character
            if ((inQuotes == true) && (token.Type == TokenType.Quote))
            {
                // Reopened right after a closing quote: a doubled quote, add one
                if (closed)
                {
                    builder.Append(token.Value);
                }
            }
            closed = (inQuotes == false) && (token.Type == TokenType.Quote);

            // Return value token / comma inside quotes
            if (((inQuotes == true) && (token.Type == TokenType.Comma)) || (token.Type == TokenType.Value))
            {
                builder.Append(token.Value);
                continue;
            }

            // Comma encountered with balanced quotes
            if ((inQuotes == false) && (token.Type == TokenType.Comma))
            {
                yield return builder.ToString();
                builder.Length = 0;
                continue;
            }

        } // END: foreach

        // Return trailer
        if (builder.Length > 0)
        {
            yield return builder.ToString();
        }

    } // END: GetEnumerator()


    #endregion
    #region IEnumerable Members

    System.Collections.IEnumerator
        System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion
}
