/*
 * Declares callback signatures for annotation creation, editing, selection, double-clicking and
 * deletion, each receiving the annotation and its list index, plus an argument-less callback for a
 * drawn zoom region.
 */
using System;
using System.Windows.Forms;

namespace DbImageViewer
{
    public delegate void AnnotationCreated(Annotation annot, int annotidx);
    public delegate void AnnotationEdited(Annotation annot, int annotidx);
    public delegate void ZoomRegionDrawn();
    public delegate void AnnotationDoubleClicked(object sender, EventArgs e, Annotation annot, int annotidx);
    public delegate void AnnotationSelected(object sender, MouseEventArgs e, Annotation annot, int annotidx);
    public delegate void AnnotationDeleted(Annotation annot, int annotidx);
}
