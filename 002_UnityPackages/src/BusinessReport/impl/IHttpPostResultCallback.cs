/*
 * Callback with a single onResult method that takes no arguments; it carries no status or response
 * data.
 */
namespace BusinessReport.impl {
    public interface IHttpPostResultCallback {
        void onResult();
    }
}
