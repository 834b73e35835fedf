/*
 * Systems subclass whose constructors do nothing; any name passed in is discarded.
 */
using Entitas;

public class Feature : Systems
{
  public Feature(string name)
  {
  }

  public Feature()
  {
  }
}
