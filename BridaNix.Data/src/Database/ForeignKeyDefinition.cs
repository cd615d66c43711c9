namespace BridaNix.Data.Database
{
    /// <summary>
    /// <para>A database foreign key definition...</para>
    /// </summary>
    public class ForeignKeyDefinition
    {
        /// <summary>
        /// The <see cref="CascadeActions"/> available...
        /// </summary>
        public enum CascadeActions
        {
            /// <summary>
            /// Cascade...
            /// </summary>
            Cascade,
            /// <summary>
            /// Set to NULL...
            /// </summary>
            SetNull,
            /// <summary>
            /// Set column to the default value...
            /// </summary>
            SetDefault,
            /// <summary>
            /// Use no action...
            /// </summary>
            NoAction
        }

        /// <summary>
        /// <para>The Column in this table that references another</para>
        /// </summary>
        public string Column = string.Empty;
        /// <summary>
        /// <para>The name of this relationship</para>
        /// </summary>
        public string Name = string.Empty;
        /// <summary>
        /// <para>The Cascade Action to use when the referenced column on this row is updated.</para>
        /// </summary>
        public CascadeActions UpdateAction = CascadeActions.NoAction;
        /// <summary>
        /// <para>The Cascade Action to use when the referenced column on this row is deleted.</para>
        /// </summary>
        public CascadeActions DeleteAction = CascadeActions.NoAction;
        /// <summary>
        /// <para>The table name that this row is referencing.</para>
        /// </summary>
        public string ForeignTable = string.Empty;
        /// <summary>
        /// <para>The column on the parent table that this row is referencing.</para>
        /// </summary>
        public string ForeignColumn = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The relationship name.</param>
        /// <param name="column">The column on the child table.</param>
        /// <param name="foreign_table">The parent table that column references.</param>
        /// <param name="foreign_column">The column on the parent table that this row is referencing.</param>
        /// <param name="onUpdate">The action to take with the referenced column on this row is updated.</param>
        /// <param name="onDelete">The action to take with the referenced column on this row is deleted.</param>
        public ForeignKeyDefinition(string name, string column, string foreign_table, string foreign_column, CascadeActions onUpdate, CascadeActions onDelete)
        {
            // The name and the column pair identify the constraint. The cascade actions apply to
            // update and delete of the referenced parent value.
            Name = name;
            this.Column = column;
            this.ForeignTable = foreign_table;
            this.ForeignColumn = foreign_column;
            this.UpdateAction = onUpdate;
            this.DeleteAction = onDelete;
        }
    }
}
