#include "comod.h"
