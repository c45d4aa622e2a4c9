/*
 * Stores and reads key/value configuration on Revit documents and elements. Document-level calls
 * redirect to the document's ProjectInformation element, so document data lives on that element. A
 * fixed GUID identifies the shared data schema. A null document, element or reader returns null or
 * 0 before anything is delegated.
 */
using System;
using System.Collections.Generic;

namespace ValvoZa
{
	public partial class Utilities
	{
		// shared data schema
		public static Guid GetDataSchemaGUID()
		{
			//67AFA8B7-4CB6-47B0-9DE3-F5A1A7609F8D
			return new Guid( 0x67afa8b7u,
				0x4cb6, 0x47b0,
				0x9d, 0xe3, 0xf5, 0xa1, 0xa7, 0x60, 0x9f, 0x8d );
		}

		public static IDictionary< string, string > GetDataDictionary( Autodesk.Revit.DB.Document doc, IDictionary< string, string > saveThis )
		{
			// A null document yields null rather than an exception.
			if ( doc == null ) return null;
			return GetDataDictionary( doc.ProjectInformation, saveThis );
		}

		public static IDictionary< string, string > GetDataDictionary( Autodesk.Revit.DB.Document doc )
		{
			// Passing null for saveThis reads without supplying values to save.
			return GetDataDictionary( doc, null );
		}

		public static IDictionary< string, string > GetDataDictionary( Autodesk.Revit.DB.Element ele )
		{
			return GetDataDictionary( ele, null );
		}

		public static unsafe int WriteDocumentConfiguration( CCfgReader* cfg, Autodesk.Revit.DB.Document doc  )
		{
			if ( doc == null || cfg == null )
				return 0;

			// Passes the document itself to the writer, not its ProjectInformation.
			return Utilities.WriteConfigurationToDrawing( cfg, doc );
		}

		public static unsafe int WriteConfigurationToDrawing( char* key, char* data, Autodesk.Revit.DB.Document doc )
		{
			if ( doc == null )
				return 0;

			// Key and data land on ProjectInformation, the element that stands for the whole
			// document.
			return Utilities.WriteConfigurationToObject( key, data, doc.ProjectInformation );
		}

		public static unsafe int WriteElementConfiguration( CCfgReader* cfg, Autodesk.Revit.DB.Element ele  )
		{
			if ( ele == null || cfg == null )
				return 0;

			return Utilities.WriteConfigurationToObject( cfg, ele );
		}

		public static unsafe int ReadConfigurationFromDrawing( char* key, ref string data, Autodesk.Revit.DB.Document doc )
		{
			if ( doc == null )
				return 0;
			// When doc is null, 0 is returned and data is left untouched.
			return ReadConfigurationFromObject( key, ref data, doc.ProjectInformation );
		}
	}
}
