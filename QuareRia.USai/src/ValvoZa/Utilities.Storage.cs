/*
 * Keeps configuration on Revit elements as one string-to-string map per element in extensible
 * storage. GetDataDictionary registers the schema on first use and reads or stores a map. The
 * Write methods change keys and store the whole map back, which needs an open transaction;
 * ReadConfigurationFromObject looks up one key.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ValvoZa
{
	public partial class Utilities
	{
		/// <summary>The element's string map in extensible storage: with saveThis, stores it (inside the caller's transaction) and returns it; without, returns the stored map, empty where none is stored.</summary>
		public static IDictionary< string, string > GetDataDictionary( Element ele, IDictionary< string, string > saveThis )
		{
			if ( ele == null ) return null;

			// Once built, the schema is found by Lookup on later calls.
			Schema	schema	= Schema.Lookup( GetDataSchemaGUID() );
			if ( schema == null )
			{
				SchemaBuilder	builder	= new SchemaBuilder( GetDataSchemaGUID() );
				builder.SetSchemaName( "ValvoZaData" );
				builder.AddMapField( "Data", typeof( string ), typeof( string ) );
				schema	= builder.Finish();
			}

			if ( saveThis != null )
			{
				Entity	entity	= new Entity( schema );
				entity.Set< IDictionary< string, string > >( "Data", saveThis );
				// Replaces the whole stored map with saveThis, so any key missing from it is
				// dropped.
				ele.SetEntity( entity );
				return saveThis;
			}

			Entity	stored	= ele.GetEntity( schema );
			// Returns a copy, so a caller can change it without touching the stored entity.
			return stored.IsValid() ? new Dictionary< string, string >( stored.Get< IDictionary< string, string > >( "Data" ) ) : new Dictionary< string, string >();
		}

		public static unsafe int WriteConfigurationToObject( char* key, char* data, Element ele )
		{
			if ( ele == null || key == null )
				return 0;

			IDictionary< string, string >	map	= GetDataDictionary( ele );
			// A null data pointer stores an empty string, because new string on a null char
			// pointer gives String.Empty.
			map[new string( key )]	= new string( data );
			GetDataDictionary( ele, map );
			return 1;
		}

		/// <summary>Stores each "key=value" line of the configuration on the element; returns how many.</summary>
		public static unsafe int WriteConfigurationToObject( CCfgReader* cfg, Element ele )
		{
			if ( ele == null || cfg == null || cfg->text == null )
				return 0;

			IDictionary< string, string >	map	= GetDataDictionary( ele );
			int	count	= 0;
			foreach ( string line in new string( cfg->text ).Split( new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries ) )
			{
				// Lines without "=" or starting with it are skipped, and both sides are trimmed.
				// For example, "a=1", "b = 2", "=x" and "c" store a and b, and the method returns
				// 2. A repeated key is counted again, and its last value wins.
				int	equals	= line.IndexOf( '=' );
				if ( equals <= 0 )
					continue;
				map[line.Substring( 0, equals ).Trim()]	= line.Substring( equals + 1 ).Trim();
				count++;
			}
			GetDataDictionary( ele, map );
			return count;
		}

		public static unsafe int WriteConfigurationToDrawing( CCfgReader* cfg, Document doc )
		{
			if ( doc == null )
				return 0;

			// The project information element holds the document-wide settings.
			return WriteConfigurationToObject( cfg, doc.ProjectInformation );
		}

		public static unsafe int ReadConfigurationFromObject( char* key, ref string data, Element ele )
		{
			if ( ele == null || key == null )
				return 0;

			if ( GetDataDictionary( ele ).TryGetValue( new string( key ), out string value ) == false )
				return 0;

			data	= value;
			return 1;
		}
	}
}
