/*
 * Menu item that carries a Type, given in the constructor or through its Tag property.
 */
using System;
using System.Windows.Forms;

namespace JalveVex.Instrumentation.Model.Design
{
    internal class InsertMenuItem : MenuItem
    {
        private Type tag;
        public InsertMenuItem()
        {
        }

        public InsertMenuItem(Type tag)
        {
            this.tag = tag;
        }

        public Type Tag
        {
            get{return tag;}
            set {tag = value;}
        }
    }
}
