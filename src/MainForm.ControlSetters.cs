/*
 * Static helpers that each cast an untyped object to a Windows Forms type, then set one property,
 * subscribe one handler, read one collection, or call one layout or initialization method on it.
 * The getters return live collections (tool strip items, list view columns, child controls) that
 * the matching Add helpers take as their target. Every helper relies on an explicit cast, so a
 * wrong argument type throws InvalidCastException rather than being ignored.
 */
namespace Lannovik
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using HtmlAgilityPack;
    using Newtonsoft.Json;

    public partial class MainForm : Form
    {
        internal static void SetControlMargin(object e, Padding o)
        {
            ((Control) e).Margin = o;
        }

        internal static void SetControlPadding(object e, Padding o)
        {
            ((Control) e).Padding = o;
        }

        internal static void SetGroupBoxTabStop(object e, bool o)
        {
            ((GroupBox) e).TabStop = o;
        }

        internal static void SetControlAnchor(object e, AnchorStyles o)
        {
            ((Control) e).Anchor = o;
        }

        /// <summary>
        /// A null o casts to a null Font, which assigns null to the Font property.
        /// </summary>
        internal static void SetControlFont(object e, object o)
        {
            ((Control) e).Font = (Font) o;
        }

        internal static void SetButtonUseVisualStyleBackColor(object e, bool o)
        {
            ((ButtonBase) e).UseVisualStyleBackColor = o;
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice with the same delegate makes
        /// the handler run twice per click.
        /// </summary>
        internal static void AddControlClickHandler(object e, object o)
        {
            ((Control) e).Click += (EventHandler) o;
        }

        internal static void SetControlAutoSize(object e, bool o)
        {
            ((Control) e).AutoSize = o;
        }

        /// <summary>
        /// Call this before SetNumericUpDownValue: the control rejects a Value outside
        /// Minimum..Maximum, so setting Value 0 while Minimum is still above 0 would throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetNumericUpDownMinimum(object e, decimal o)
        {
            ((NumericUpDown) e).Minimum = o;
        }

        /// <summary>
        /// The value must already lie within the control's current Minimum and Maximum, or
        /// ArgumentOutOfRangeException is thrown.
        /// </summary>
        internal static void SetNumericUpDownValue(object e, decimal o)
        {
            ((NumericUpDown) e).Value = o;
        }

        internal static void SetControlVisible(object e, bool o)
        {
            ((Control) e).Visible = o;
        }

        internal static object GetToolStripItems(object e)
        {
            // Returns the strip's own item collection, not a copy, so items added through
            // AddToolStripItems appear on the strip.
            return ((ToolStrip) e).Items;
        }

        /// <summary>
        /// e must be a collection such as the one from GetToolStripItems, and o must be a
        /// ToolStripItem array.
        /// </summary>
        internal static void AddToolStripItems(object e, object o)
        {
            ((ToolStripItemCollection) e).AddRange((ToolStripItem[]) o);
        }

        internal static void SetToolStripItemName(object e, object o)
        {
            ((ToolStripItem) e).Name = (string) o;
        }

        internal static void SetToolStripItemSize(object e, Size o)
        {
            ((ToolStripItem) e).Size = o;
        }

        internal static void SetToolStripItemText(object e, object o)
        {
            ((ToolStripItem) e).Text = (string) o;
        }

        internal static System.Drawing.Color GetScrollBarColor()
        {
            // The result follows the current Windows color scheme rather than a fixed value.
            return SystemColors.ScrollBar;
        }

        internal static void SetControlBackColor(object e, Color o)
        {
            ((Control) e).BackColor = o;
        }

        internal static object GetListViewColumns(object e)
        {
            // Returns the list view's own column collection, which is the target
            // AddListViewColumns expects.
            return ((ListView) e).Columns;
        }

        internal static void AddListViewColumns(object e, object o)
        {
            ((ListView.ColumnHeaderCollection) e).AddRange((ColumnHeader[]) o);
        }

        internal static void SetListViewUseCompatibleStateImageBehavior(object e, bool o)
        {
            ((ListView) e).UseCompatibleStateImageBehavior = o;
        }

        internal static void SetListViewView(object e, View o)
        {
            ((ListView) e).View = o;
        }

        internal static void AddControlMouseDoubleClickHandler(object e, object o)
        {
            ((Control) e).MouseDoubleClick += (MouseEventHandler) o;
        }

        internal static void SetColumnHeaderText(object e, object o)
        {
            ((ColumnHeader) e).Text = (string) o;
        }

        internal static void SetColumnHeaderWidth(object e, int o)
        {
            ((ColumnHeader) e).Width = o;
        }

        internal static void SetContainerAutoScaleDimensions(object e, SizeF o)
        {
            ((ContainerControl) e).AutoScaleDimensions = o;
        }

        /// <summary>
        /// AutoScaleMode decides whether the dimensions set by SetContainerAutoScaleDimensions are
        /// compared with the current font or the current DPI when scaling.
        /// </summary>
        internal static void SetContainerAutoScaleMode(object e, AutoScaleMode o)
        {
            ((ContainerControl) e).AutoScaleMode = o;
        }

        internal static void SetFormClientSize(object e, Size o)
        {
            ((Form) e).ClientSize = o;
        }

        internal static object GetControlControls(object e)
        {
            // Returns the control's child collection itself, so controls added to it become
            // children of e.
            return ((Control) e).Controls;
        }

        internal static object GetResourceObject(object e, object o)
        {
            // ResourceManager.GetObject returns null when no resource has that name, and
            // SetFormIcon would then assign a null Icon.
            return ((ResourceManager) e).GetObject((string) o);
        }

        internal static void SetFormIcon(object e, object o)
        {
            ((Form) e).Icon = (Icon) o;
        }

        internal static void SetFormKeyPreview(object e, bool o)
        {
            ((Form) e).KeyPreview = o;
        }

        internal static void SetControlName(object e, object o)
        {
            ((Control) e).Name = (string) o;
        }

        internal static void SetFormStartPosition(object e, FormStartPosition o)
        {
            ((Form) e).StartPosition = o;
        }

        internal static void AddFormClosingHandler(object e, object o)
        {
            ((Form) e).FormClosing += (FormClosingEventHandler) o;
        }

        internal static void AddFormLoadHandler(object e, object o)
        {
            ((Form) e).Load += (EventHandler) o;
        }

        /// <summary>
        /// With o true, any pending layout requests run at once, and with false they stay deferred
        /// until the next layout pass.
        /// </summary>
        internal static void ResumeControlLayout(object e, bool o)
        {
            ((Control) e).ResumeLayout(o);
        }

        internal static void PerformControlLayout(object e)
        {
            ((Control) e).PerformLayout();
        }

        /// <summary>
        /// Throws InvalidCastException if e does not implement ISupportInitialize.
        /// </summary>
        internal static void EndInitComponent(object e)
        {
            ((ISupportInitialize) e).EndInit();
        }

        /// <summary>
        /// The body is identical to ResumeControlLayout.
        /// </summary>
        internal static void ResumeControlLayoutIfNeeded(object e, bool o)
        {
            ((Control) e).ResumeLayout(o);
        }

    }
}
