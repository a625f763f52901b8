/*
 * One serializable box row: an ID and its list of item contents.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
  [Serializable]
  public class ConfStaticBox
  {
    public int ID;
    public List<StaticBoxContent> Content = new List<StaticBoxContent>();
  }
  
  
}
