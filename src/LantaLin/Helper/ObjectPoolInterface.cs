/*
 * Pooled objects report a state flag through GetState and can be hidden.
 */
namespace LantaLin.Helper {
    public interface ObjectPoolInterface {
        bool GetState();
        void Hide();
    }
}
