/*
 * Serializable config record with no fields, so its instances carry no data.
 */
using System;

namespace Quaterex.ProjectM.Config
{
    [Serializable]
     public class ConfNPCEsotericaTemplate
    {
    }
}
