/*
 * Reads and writes XML-serialized objects with XmlSerializer. An instance is bound to either a
 * file path or an open stream, and Load deserializes one object of the requested type from it.
 * Save writes any object to the file path it is given, whatever the instance is bound to.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
namespace Match3Engine
{
	public sealed class LevelLoaderXML
	{
		private string _filename;
		private Stream _inputStream;

		#region Constructors

		/// <summary>
		/// The path is opened lazily by Load, so a missing file fails there, not here.
		/// </summary>
		public LevelLoaderXML( string filename )
		{
			if( filename == null )
			{
				throw new System.ArgumentNullException("filename");
			}
			_filename = filename;
			_inputStream = null;
		}
		
		public LevelLoaderXML( Stream stream )
		{
			if( stream == null )
			{
				throw new System.ArgumentNullException("stream");
			}
			_filename = null;
			_inputStream = stream;
		}
		#endregion

		public T Load<T>()
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(T));
		
			// The stream is opened only when the path-based constructor was used.
			if( _inputStream == null )
			{
				_inputStream = new FileStream(_filename, FileMode.Open, FileAccess.Read);
			}
			
			T result;
			try
			{
				result = (T)deserializer.Deserialize(_inputStream);
			}
			finally
			{
				// Closed even when deserialization throws; the field keeps the closed stream, so
				// each instance serves a single Load call.
				_inputStream.Close();
			}
			return result;
		}

		/// <summary>
		/// <para>Saves data file to .xml file. By default used a UTF-8 encoding. </para>
		/// See <see href="https://msdn.microsoft.com/en-us/library/system.text.encoding.getencoding.aspx"/> 
		/// </summary>
		public void Save<T>(T obj, string fileName, string encodingString = "UTF-8")
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			// Throws for an encoding name the platform does not know; the writer then overwrites
			// any existing file.
			Encoding encoding = Encoding.GetEncoding(encodingString);
			using (StreamWriter writer = new StreamWriter(fileName, false, encoding))
			{
				serializer.Serialize(writer, obj);
			}
		}
	}

}
