/*
 * Pairs a name with a schema name; the one-argument constructor stores an empty schema name, not
 * null.
 */
namespace ADFastReporterLib
{
  public class MemberData
  {
    public string Name { get; set; }
    public string SchemaName { get; set; }
    public MemberData(string name, string schemaName)
    {
      Name = name;
      SchemaName = schemaName;
    }
    public MemberData(string name)
    {
      Name = name;
      SchemaName = string.Empty;
    }
  }
}
