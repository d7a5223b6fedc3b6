/*
 * Four payer tiers, non-paying through large payment, valued zero to three by declaration order.
 */
namespace Together
{
    public enum TGPayingUser
    {
        TGNonPayingUser,
        TGSmallPaymentUser,
        TGMediumPaymentUser,
        TGLargePaymentUser
    }
}
