/*
 * Lists the workflow activity types in this module by reflecting over its own assembly.
 */
using System.Activities;
using UBIK.WorkflowBase;
using UBIK.Service.DTO.V223;

using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;

namespace UBIK.Module.Push
{
    public static class UBIKActivities
    {
        /// <summary>
        /// A predefined List<Type> for all available Activities from this module
        /// </summary>
        public static List<Type> ActivityList()
        {
            List<Type> list = new List<Type>();
            Assembly asm = Assembly.GetExecutingAssembly();
            foreach (var type in asm.GetTypes())
            {
                // A type qualifies when any interface it implements is assignable to IUBIKActivity
                // or IUBIKNestableActivity; abstract bases such as PushBase and PushCriterionBase
                // pass too, since nothing filters them out.
                if (type.GetInterfaces().Any(x => typeof(IUBIKActivity).IsAssignableFrom(x) || typeof(IUBIKNestableActivity).IsAssignableFrom(x)))
                {
                    list.Add(type);
                }
            }
            list.Sort((t1, t2) =>
            {
                return t1.Name.CompareTo(t2.Name);
            });
            return list;
        }
    }
}
