/*
 * Maps EReportType to integer codes and back: Sumary 2, CalBook 3, TableCal 4. Other enum values
 * become 1, while 1 and any unknown integer become NotSet, so those values do not round-trip.
 */
namespace BraroVel
{
    public static class ConvertReportType
    {
        public static int Convert(EReportType eType)
        {
            switch (eType)
            {
                case EReportType.Sumary:
                    return 2;
                case EReportType.CalBook:
                    return 3;
                case EReportType.TableCal:
                    return 4;
                default:
                    return 1;
            }
        }

        public static EReportType Convert(int iType)
        {
            switch (iType)
            {
                case 2:
                    return EReportType.Sumary;
                case 3:
                    return EReportType.CalBook;
                case 4:
                    return EReportType.TableCal;
                default:
                    return EReportType.NotSet;
            }
        }
    }
}
