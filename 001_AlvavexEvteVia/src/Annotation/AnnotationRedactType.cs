/*
 * Redaction states: none, not applied, applied, or all.
 */
namespace Alvavex.EvteVia.Annotation {
    public enum AnnotationRedactType { None, NotApplied, Applied, All };
}
