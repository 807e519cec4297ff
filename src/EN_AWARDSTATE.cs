// State of a rank / power-stage award, stored as an int.
public enum EN_AWARDSTATE
{
    e_CanNotGet = 0,
    e_CanGet = 1,
    e_AlreadyGet = 2,
}
