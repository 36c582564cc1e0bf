/*
 * Three sharing states with underlying values REQUEST 0, ACCEPT 1 and REJECT 2.
 */
namespace pE.Models {
    public enum SHARING_STATUS {
        REQUEST,
        ACCEPT,
        REJECT
    }
}
